
/// <summary>
/// "state" of the cost_buy_cash reply.
/// </summary>
public enum COST_RESULT_ERROR
{
	OK = 1,
}
