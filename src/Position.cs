namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Specifies the position of a given object within the <see cref="XamTimeline"/>.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// The object will be part of/within the top (if horizontal) or left (if vertical) area.
        /// </summary>
        TopOrLeft,
        
        /// <summary>
        /// The object will be part of/within the bottom (if horizontal) or right (if vertical) area.
        /// </summary>
        BottomOrRight
    }
}
