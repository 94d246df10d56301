namespace TapBounce{
/// <summary>
/// One step of a timed sequence: Tick gets the seconds since the sequence started and returns true once it is done.
/// </summary>
public interface IIteratorSequence
{
    bool Tick(float TimeSinceStart);
}
}
