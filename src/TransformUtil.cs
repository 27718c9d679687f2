/*
 * Lists a transform and all its descendants depth first, each parent before its children, so A
 * with children B (holding C) and D gives A, B, C, D. The plural method joins such lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformUtil {
    public static List<Transform> GetFlattenedHierarchy(Transform t) {
        List<Transform> result = new List<Transform>();

        result.Add(t);

        foreach (Transform child in t) {
            result.AddRange(GetFlattenedHierarchy(child));
        }

        return result;
    }

    public static List<Transform> GetFlattenedHierarchies(Transform[] ts) {
        List<Transform> result = new List<Transform>();

        foreach (Transform child in ts) {
            result.AddRange(GetFlattenedHierarchy(child));
        }

        return result;
    }
}
