/*
 * An enum with two values, ForwardsOnly and ForwardsBackwards, in the VRStep namespace.
 */
namespace VRStep {
	public enum WalkType {
		ForwardsOnly,
		ForwardsBackwards
	}
}
