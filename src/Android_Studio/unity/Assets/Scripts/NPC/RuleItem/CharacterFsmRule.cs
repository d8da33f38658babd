/// <summary>
/// A rule over a character's state machine: CheckAndUpdate looks at the character (ContextMgr) and sets State
/// when the rule fires; DoAction runs after it (RunTimeEvent: a dead NPC goes to STATE_DIE).
/// </summary>
public abstract class CharacterFsmRule<T> where T : CharacterBehavior
{
	protected T ContextMgr { get; private set; }

	protected LANVAREX.CharacterState State { get; set; }

	protected abstract void CheckAndUpdate();

	protected virtual void DoAction()
	{
	}
}
