/*
 * Menu path prefixes for the components' AddComponentMenu attributes.
 */
using UnityEngine;

public class GaneshaComponentMenu {
	public const string PerformanceRoot = "Ganesha - Performances/";
	public const string ConditionRoot = "Ganesha - Conditions/";
	public const string MainRoot = "Ganesha/";
}
