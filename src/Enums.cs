/// <summary>
/// Enumerations for menu styles, shape modes, door types, preview modes and animatable component
/// kinds.
/// </summary>
public enum MenuStyle   { ObjStyle, ColorStyle, BodyStyle }
public enum MenuMode    { Mode1, Mode2 }
public enum DoorType    { Center, Left, Right, Manual }
public enum PreviewMode { Editor, Selected }
public enum ObjType     { Door, Handle, Cell, ControlPanel, DoorFrame, Body } //Component To Anmiate,
