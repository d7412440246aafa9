using Autodesk.Revit.DB;

namespace VALVANIA.Documentation.BLL.Services.Revit.Datas
{
    /// <summary>
    /// Holds where a schedule sits on a sheet. Start, end, width and height are read-only, but
    /// CurrentPoint can be reassigned after construction.
    /// </summary>
    internal class SheetScheduleGeometryData
    {
        private readonly XYZ _startPoint;
        private readonly XYZ _endPoint;
        private readonly double _width;
        private readonly double _height;

        public SheetScheduleGeometryData(XYZ startPoint, XYZ endPoint, double width, double height)
        {
            this._startPoint = startPoint;
            this._endPoint = endPoint;
            this._width = width;
            this._height = height;
            this.CurrentPoint = startPoint;
        }

        public XYZ StartPoint
        {
            get
            {
                return this._startPoint;
            }
        }

        public XYZ EndPoint
        {
            get
            {
                return this._endPoint;
            }
        }

        public double Width
        {
            get
            {
                return this._width;
            }
        }

        public double Height
        {
            get
            {
                return this._height;
            }
        }

        /// <summary>
        /// Settable, unlike the other members, so a caller can move the placement without building
        /// a new instance. Starts at StartPoint.
        /// </summary>
        public XYZ CurrentPoint
        {
            get;
            set;
        }
    }
}
