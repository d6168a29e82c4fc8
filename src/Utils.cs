/*
 * Random-choice helpers using Unity's shared random state, plus enum name and value conversions.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using System.Linq.Expressions;

public class Utils {
  public static bool Chance(float percent) {
    // Percent is a fraction, so 0.25 returns true about one call in four.
    return UnityEngine.Random.value < percent;
  }

  public static T ChooseRandom<T>(List<T> items) {
    // Integer Range excludes its maximum, so idx runs from 0 to Count-1, and an empty list fails
    // when indexed.
    int idx = UnityEngine.Random.Range(0, items.Count);
    return items[idx];
  }

  public static T ChooseRandom<T>(T[] items) {
    int idx = UnityEngine.Random.Range(0, items.Length);
    return items[idx];
  }

  public static T[] GetEnumValues<T>() {
    return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
  }

  public static string[] GetEnumStrings<T>() {
    return Enum.GetNames(typeof(T));
  }

  public static T ParseEnumString<T>(string enumString) {
    // Names must match exactly, and unknown names throw.
    return (T)Enum.Parse(typeof(T), enumString);
  }
}
