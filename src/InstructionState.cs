/// <summary>
/// Values take the default numbers 0 to 2 in declared order.
/// </summary>
public enum InstructionState
{
	COMMANDS, ENEMIES, GOAL
}
