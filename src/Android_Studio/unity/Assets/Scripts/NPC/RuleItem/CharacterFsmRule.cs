/// <summary>
/// A rule over a character's state machine: each check, CheckAndUpdate looks at the character
/// (ContextMgr) and sets State when the rule fires; then DoAction runs and the character's state
/// machine jumps to State (RunTimeEvent: a dead NPC goes to STATE_DIE).
/// </summary>
public abstract class CharacterFsmRule<T> where T : CharacterBehavior
{
	private LANVAREX.CharacterState state;
	private bool isFired;

	protected T ContextMgr { get; private set; }

	protected LANVAREX.CharacterState State
	{
		get { return state; }
		set
		{
			state = value;
			isFired = true;
		}
	}

	protected abstract void CheckAndUpdate();

	protected virtual void DoAction()
	{
	}

	/// <summary>Checks the rule against the character; true when it fired and moved the state machine.</summary>
	public bool Check(T context)
	{
		ContextMgr = context;
		isFired = false;
		CheckAndUpdate();
		if (!isFired)
		{
			return false;
		}

		DoAction();
		if (context.GETCurrentState != state)
		{
			context.FSM.Enable(state);
		}
		return true;
	}
}
