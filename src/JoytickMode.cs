/// <summary>
/// Four joystick modes, one static and three dynamic; nothing shown here reads them.
/// </summary>
public enum JoytickMode {
    Static,
    Dynamic1,
    Dynamic2,
    Dynamic3
}
