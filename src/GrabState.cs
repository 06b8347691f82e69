/// <summary>
/// GrabableObject.stateColors holds one colour for each, in this order.
/// </summary>
public enum GrabState {
	Dormant,
	Looking,
	Pulling,
	Held,
	None
}
