/*
 * Declares enums for controller state, loading timing and resource loading mode.
 */
using UnityEngine;

namespace MapObject {
	public enum MapObjectControllerState {
		Ready,
		Load,
		Destroy,
		End,
	};

	public enum LoadingTimeType {
		Already,
		Dynamic,
	};

	public enum LoadingResourceType {
		Split,
		Once,
	};
}
