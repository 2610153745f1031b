/*
 * Holds a mutable width and height pair, set through the constructor or the public properties.
 */
namespace EvraLio.Shared {
    public class Size {
        public Size(double width, double height) {
            this.Width  = width;
            this.Height = height;
        }

        #region PROPERTIES

        public double Width { get; set; }
        public double Height { get; set; }

        #endregion
    }
}
