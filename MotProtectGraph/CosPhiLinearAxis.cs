namespace MotProtectGraph
{    
    using System.Drawing;
    using NPlot;

    /// <summary>
    /// This is a linear axis for NPlot.
    /// </summary>
    public class CosPhiLinearAxis : LinearAxis
    {

        #region constructors

        /// <summary>
        /// Constructs a default axis.
        /// </summary>
        public CosPhiLinearAxis() : base()
        {
        }

        /// <summary>
        /// Constructs a LinearAxis that ranges between the values specified.
        /// </summary>
        /// <param name="worldMin">Lower limit for axis.</param>
        /// <param name="worldMax">Upper limit of axis.</param>
        public CosPhiLinearAxis(double worldMin, double worldMax) : base(worldMin, worldMax)
        {
        }

        #endregion


        /// <summary>
        /// Draws the Axis to a Graphics device with specified physical end points.
        /// </summary>
        /// <param name="g">Graphics device to draw on.</param>
        /// <param name="physicalMin">physical starting point for the axis on the graphics device.</param>
        /// <param name="physicalMax">physical end point for the axis on the graphics device.</param>
        /// <param name="boundingBox">rectangle in physical coordinates bounding the drawn axis.</param>
        public override void Draw(Graphics g, Point physicalMin, Point physicalMax, out Rectangle boundingBox)
        {
            // Clamps the cosφ axis to 0..1 on every draw, so drags or zooms cannot show values
            // outside that range.
            if (WorldMin < 0) WorldMin = 0;
            if (WorldMax > 1) WorldMax = 1;

            base.Draw(g, physicalMin, physicalMax, out boundingBox);
        }

        /// <summary>
        /// This function returns a clone of the object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            // Clone must produce the derived type, otherwise NPlot would silently swap in a plain
            // LinearAxis when it copies axes.
            CosPhiLinearAxis ret = new CosPhiLinearAxis();

            // This check can only fail for a subclass that does not override Clone, which would
            // otherwise get a base-type copy.
            if (this.GetType() != ret.GetType())
            {
                throw new NPlotException("Clone not defined in derived type. Help!");
            }

            DoClone(this, ret);

            return ret;
        }
    }
}
