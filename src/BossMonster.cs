using System;
using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// Runs its states in order: the current one is ticked every frame, a kill passes to it, a player death resets it,
	/// and after the last one the boss is done.
	/// </summary>
	public class BossMonster : MonoBehaviour{
		public BossMonsterState[] states;
		public int _currentStateIndex;
		public CameraTopWall _cameraTopWall;
		public event Action<int> currentStateChanged;

		BossMonsterState CurrentState
		{
			get { return _currentStateIndex < states.Length ? states[_currentStateIndex] : null; }
		}

		void Start()
		{
			JumpingLevel.PlayerDeath += ResetCurrentState;
			_currentStateIndex = 0;
			if(CurrentState != null)
			{
				CurrentState.MoveToState(this);
			}
		}

		void Update()
		{
			if(CurrentState != null)
			{
				CurrentState.Tick(Time.deltaTime);
			}
		}

		public void NextState()
		{
			CurrentState.ExitState();
			_currentStateIndex++;
			if(CurrentState != null)
			{
				CurrentState.MoveToState(this);
			}
			if(currentStateChanged != null)
			{
				currentStateChanged(_currentStateIndex);
			}
		}

		public void Die()
		{
			if(CurrentState != null)
			{
				CurrentState.Die();
			}
		}

		public void MoveToPlace(Vector3 position)
		{
			transform.position = position;
		}

		void ResetCurrentState()
		{
			if(CurrentState != null)
			{
				CurrentState.ResetState();
			}
		}
	}
}
