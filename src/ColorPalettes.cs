/// <summary>
/// Declares one palette value, Default, and no others.
/// </summary>
public enum ColorPalettes { Default }
