using UnityEngine;
using System;
using System.Collections.Generic;

namespace FSM
{
	/// <summary>
	/// 상태 전이 표를 가진 상태 머신.
	/// 떠나는 상태가 callback 을 부른 뒤에야 다음 상태로 들어간다 (코루틴이 끝난 뒤 떠나는 상태가 있다).
	/// </summary>
	public class FSM<TAction, TState, TOwner>
	{
		private Dictionary<TState, BaseState<TOwner>> mStates = new Dictionary<TState, BaseState<TOwner>>();
		private Dictionary<TState, Dictionary<TAction, TState>> mEvents = new Dictionary<TState, Dictionary<TAction, TState>>();
		private BaseState<TOwner> mCurrent = null;

		public TState Current_State { get; private set; }

		public FSM(TOwner owner)
		{
		}

		public FSM<TAction, TState, TOwner> AddState(TState key, BaseState<TOwner> state)
		{
			mStates[key] = state;
			return this;
		}

		public void RegistEvent(TState from, TAction action, TState to)
		{
			if (!mEvents.ContainsKey(from))
			{
				mEvents.Add(from, new Dictionary<TAction, TState>());
			}
			mEvents[from][action] = to;
		}

		/// <summary>
		/// 시작 상태를 정하거나, 표와 상관없이 그 상태로 넘어간다.
		/// </summary>
		public void Enable(TState state)
		{
			Change(state);
		}

		/// <summary>
		/// (현재 상태, action) 에 등록된 상태로 넘어간다. 없으면 아무것도 하지 않는다.
		/// </summary>
		public void ChangeState(TAction action)
		{
			Dictionary<TAction, TState> events;
			TState next;
			if (mEvents.TryGetValue(Current_State, out events) && events.TryGetValue(action, out next))
			{
				Change(next);
			}
		}

		public void StateCustomEvent()
		{
			if (mCurrent != null)
			{
				mCurrent.OnStay(null);
			}
		}

		private void Change(TState next)
		{
			BaseState<TOwner> nextState;
			if (!mStates.TryGetValue(next, out nextState))
			{
				return;
			}

			if (mCurrent == null)
			{
				Enter(next, nextState);
				return;
			}

			mCurrent.OnLeave(delegate() { Enter(next, nextState); });
		}

		private void Enter(TState key, BaseState<TOwner> state)
		{
			Current_State = key;
			mCurrent = state;
			state.OnEnter(null);
		}
	}

	/// <summary>
	/// 상태 하나. 컴포넌트로 붙어 코루틴과 Invoke 를 쓴다.
	/// </summary>
	public class BaseState<TOwner> : MonoBehaviour
	{
		public virtual void OnEnter(Action callback)
		{
			if (callback != null) callback();
		}

		public virtual void OnStay(Action callback)
		{
			if (callback != null) callback();
		}

		public virtual void OnLeave(Action callback)
		{
			if (callback != null) callback();
		}
	}
}
