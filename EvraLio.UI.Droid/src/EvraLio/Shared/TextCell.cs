namespace EvraLio.Shared {
    /// <summary>
    /// How a table cell's text lines up across the cell.
    /// </summary>
    public enum TextAlignment {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Vertical cells draw their text turned by 90 degrees.
    /// </summary>
    public enum TextCellOrientation {
        Horizontal,
        Vertical
    }
}
