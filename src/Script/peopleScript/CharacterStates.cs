// The kinds of character state that the heroes' (PC_*) and monsters' (NPC_*) states derive from.
// Each subclass plays its own clip; the kind itself adds nothing to CharacterStateRoot.

public class IdleState : CharacterStateRoot
{
}

public class HoldState : CharacterStateRoot
{
}

public class MoveState : CharacterStateRoot
{
}

public class Attack1State : CharacterStateRoot
{
}

public class Attack2State : CharacterStateRoot
{
}

public class Attack3State : CharacterStateRoot
{
}

public class Jump1State : CharacterStateRoot
{
}

public class Jump2State : CharacterStateRoot
{
}

public class Jump1AttackState : CharacterStateRoot
{
}

public class Jump2AttackState : CharacterStateRoot
{
}

public class JumpDownState : CharacterStateRoot
{
}

public class JumpDownCompleteState : CharacterStateRoot
{
}

public class DamagedState : CharacterStateRoot
{
}

public class DieState : CharacterStateRoot
{
}

public class RunAwayState : CharacterStateRoot
{
}

public class ActiveFalseState : CharacterStateRoot
{
}
