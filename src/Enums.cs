/// <summary>
/// Plain enumerations naming modes, actions, languages, tabs and weapon categories.
/// </summary>
public enum EditMode { Grid, Raycast }
public enum PaintMode { Simple, Brush }
public enum Controls { Standalone, Mobile }

public enum ClickAction { Create, Rotation, Delete }
public enum AudioType { Music, SFX }

public enum Language { English, Spanish }

public enum Direction { Vertical, Horizontal }

public enum Tab { Paint, Objects, Grid, Settings }


/// <summary>
/// WeaponScene.Action branches on this: Melee only spends usages, Handgun and Assault both raycast.
/// </summary>
public enum WeaponType { Melee, Handgun, Assault }

public enum WeaponClass { Fist, Knife, Sword, Handgun, Shotgun, Rifle, Automatic, Sniper }
