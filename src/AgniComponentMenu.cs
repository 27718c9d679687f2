using UnityEngine;

/// <summary>
/// Contains the constants to define folder structure of physics components.
/// </summary>
public class AgniComponentMenu {
	/// <summary>
	/// Prefixes for AddComponentMenu paths. The trailing slash makes each one a submenu.
	/// </summary>
	public const string PhysicsRoot = "Agni - Physics/";
	public const string RecyclingRoot = "Agni - Recycling/";
	public const string TransformsRoot = "Agni - Transforms/";
	public const string VisualRoot = "Agni - Visuals/";
}
