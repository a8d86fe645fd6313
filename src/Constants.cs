/*
 * Shared string constants: default language, camera and portal tags, the XML and image resource
 * folders, event names raised by the 2D elements, and a move-status value.
 */
using UnityEngine;

class Constants {
	
	public const string DEFAULT_LANGUAGE = "it_IT";
	public const string CAMERA_TAG = "Camera";
	
	public const string XML_PATH = "Assets/XML/";
	/// <summary>
	/// GUILibrary.LoadTexture puts this Resources-relative folder in front of every image file
	/// name.
	/// </summary>
	public const string RESOURCE_IMAGE_PATH = "Atlas4D/ComeSeGUI/Images/";
	
	public const string PORTAL_TAG_NODE = "PortalNode";
	public const string PORTAL_TAG_LINK = "PortalLink";
	
	/// <summary>
	/// These names are passed to DispatchEvent: Sprite and VideoFullScreen raise the mouse ones on
	/// clicks, and VideoFullScreen raises EVENT_DESTROY when it is destroyed.
	/// </summary>
	public const string EVENT_CHANGE = "EVENT_CHANGE";
	public const string EVENT_DESTROY = "EVENT_DESTROY";
	public const string EVENT_MOUSE_DOWN = "MOUSE_DOWN";
	public const string EVENT_MOUSE_UP = "MOUSE_UP";
	public const string EVENT_MOUSE_PRESS = "MOUSE_PRESS";

	public const string VARVALUE_MOVESTATUS_LOCKED = "locked";
	
}
