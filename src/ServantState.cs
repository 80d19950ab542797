/// <summary>
/// Values take the default numbers 0 to 3 in declared order.
/// </summary>
public enum ServantState
{
	NAV, IDLE, DETECT, INFECTED
}
