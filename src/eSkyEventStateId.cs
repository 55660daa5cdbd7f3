/*
 * Four event ids as static instances; SkyEventState fields pick one through the TypeSafeEnum
 * attribute, and the manager looks states up by them.
 */
using UnityEngine;

public class eSkyEventStateId : TypeSafeEnum
{
  public static readonly eSkyEventStateId BIRD_EVENT = new eSkyEventStateId();
  public static readonly eSkyEventStateId BUTTERFLY_EVENT = new eSkyEventStateId();
  public static readonly eSkyEventStateId WIND_EVENT = new eSkyEventStateId();
  public static readonly eSkyEventStateId WEATHER_TRANSITION_EVENT = new eSkyEventStateId();
}
