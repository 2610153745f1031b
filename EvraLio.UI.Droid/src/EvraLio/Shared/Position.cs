namespace EvraLio.Shared {
    /// <summary>
    /// A point on a page, in points from its top left corner.
    /// </summary>
    public class Position {
        public Position(double x, double y) {
            this.X = x;
            this.Y = y;
        }

        #region PROPERTIES

        public double X { get; set; }
        public double Y { get; set; }

        #endregion
    }
}
