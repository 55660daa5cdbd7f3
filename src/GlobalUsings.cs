// Names that the files use bare, declared once in the namespace that other callers qualify.
global using State = WorldMap.Entities.State;
global using Context = WorldMap.Entities.Context;
global using TouchEvent = WorldMap.Touch.TouchEvent;
global using TypeSafeEnum = TelraTia.Util.TypeSafeEnum;
global using CameraManager = WorldMap.Camera.CameraManager;
