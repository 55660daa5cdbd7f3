using System.Collections.Generic;
using UnityEngine;
using WorldMap.Entities;
using static Host.Wiring;

namespace Host
{
	/// <summary>
	/// The garden scene's background: the sky fitted to the camera, the hills repeated across the
	/// garden on a parallax layer, and the cloud strip that scrolls in the wind. Its initializers
	/// are the ones GardenManager runs, and its layers follow the camera.
	/// </summary>
	public static class GardenBackground
	{
		public const float HILLS_WIDTH = 1024, CLOUD_STRIP_WIDTH = 1024;
		public const string WIND_CLIP = "Wind";

		public static RepositionToWorldmapCam Sky;
		public static BackgroundRepeater Hills;
		public static BackgroundScroller Clouds;

		public static void Build()
		{
			GameObject background = Object("Background");
			background.transform.position = new Vector3(0, 0, 500);

			// The sky, pushed to the screen's edges whatever its size.
			GameObject sky = Object("Sky", background.transform);
			sky.transform.localPosition = new Vector3(0, 300, 0);
			Sky = Add<RepositionToWorldmapCam>(sky, ("m_Children", new List<Initializer>()));

			// The hills: a piece (a fading background entity) repeated across the garden, moving at
			// half the camera's speed.
			GameObject hills = Object("Hills", background.transform);
			GameObject piece = Object("HillsPiece", hills.transform);
			Add<BoxCollider>(piece).size = new Vector3(HILLS_WIDTH, 400, 1);
			Add<Entity>(piece);
			ParallaxLayer hillsLayer = Add<ParallaxLayer>(hills, ("m_Children", new List<Initializer>()), ("m_MovementScale", new Vector2(0.5f, 1)));
			Hills = Add<BackgroundRepeater>(hills, ("m_Children", new List<Initializer>()), ("m_RepeatPiece", piece), ("m_RepeatWidth", HILLS_WIDTH));

			// The cloud strip: its item copied across the garden's extensions, scrolled faster
			// while its wind clip plays.
			GameObject clouds = Object("CloudStrip", background.transform);
			clouds.transform.localPosition = new Vector3(0, 250, 0);
			Animation wind = Add<Animation>(clouds);
			wind.clip = new AnimationClip(WIND_CLIP, 3f);
			wind.AddClip(wind.clip, WIND_CLIP);
			wind.playAutomatically = false;
			GameObject scroller = Object("Scroller", clouds.transform);
			GameObject list = Object("ScrollData", scroller.transform);
			ScrollData data = Add<ScrollData>(list);
			GameObject item = Object("CloudItem", list.transform);
			BoxCollider itemCollider = Add<BoxCollider>(item);
			itemCollider.size = new Vector3(CLOUD_STRIP_WIDTH, 200, 1);
			Add<ScrollDataItem>(item, ("m_ToBeDisplayed", Object("CloudSprite", item.transform)), ("m_ItemCollider", (Collider)itemCollider));
			Add<ScrollItemController>(scroller, ("m_ScrollData", data), ("m_IsLooping", true), ("m_SnapToItems", false));
			ParallaxLayer cloudLayer = Add<ParallaxLayer>(clouds, ("m_Children", new List<Initializer>()), ("m_MovementScale", new Vector2(1, 1)));
			Clouds = Add<BackgroundScroller>(clouds, ("m_Children", new List<Initializer>()), ("m_WindSpeedIncrease", 40f));

			// The sky's wind event plays it with its gusts.
			Get<List<Animation>>(GardenSky.Wind, "m_WindAnimations").Add(wind);

			List<Initializer> initializers = Get<List<Initializer>>(GardenScene.Garden, "m_Initializers");
			initializers.AddRange(new Initializer[] { Sky, hillsLayer, Hills, cloudLayer, Clouds });
			Get<List<ParallaxLayer>>(GardenScene.CameraContext, "m_ParallaxLayers").AddRange(new[] { hillsLayer, cloudLayer });
		}
	}
}
