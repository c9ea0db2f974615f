/// <summary>
/// Carries a value back from a SendMessage receiver: the receiver writes intData, the sender reads it.
/// </summary>
public class MessageArgs {
	public int intData;
}
