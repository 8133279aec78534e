/// <summary>
/// Values 0 to 3 index the d-pad buttons and highlights in Scene and are what Program parses from
/// command words.
/// </summary>
public enum MoveDirection {
    Up,
    Down,
    Left,
    Right
}
