namespace WPFCommonControls
{
    /// <summary>
    /// Where a point lies on a rectangle: its centre, one of its edges or corners, or nowhere
    /// </summary>
    public enum Direction
    {
        None,
        Center,
        Up,
        Down,
        Left,
        Right,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }
}
