/*
 * Lists the camera state identifiers as static readonly instances of a type-safe enum class.
 */
using System;

namespace WorldMap.Camera
{
	public class eStateId : TypeSafeEnum
	{
		public static readonly eStateId LOADING_STATE 		= new eStateId();
		public static readonly eStateId FOLLOWPATH_STATE		= new eStateId();
		public static readonly eStateId SNAPTOPOSITION_STATE		= new eStateId();
		public static readonly eStateId ANIMATION_STATE		= new eStateId();
		public static readonly eStateId MOVETOPOSITION_STATE	= new eStateId();
		public static readonly eStateId FOLLOWOBJECT_STATE	= new eStateId();
		
		public static implicit operator eStateId( String value )
		{
			// The as cast yields null whenever the base lookup returns something other than an
			// eStateId.
			return ImplicitOperator(value) as eStateId;
		}
	}
}
