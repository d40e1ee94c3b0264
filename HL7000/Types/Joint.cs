/*
 * Models a joint point with latitude, longitude, a zone point and x/y positions. Each value is
 * loaded from a type attribute in Update and written back by its property setter. A joint belongs
 * to a Measurement, found through an explicitly set reference, then its stored parent handle, then
 * the controller's parent lookup, in that order.
 */
using HL7000.Model;
using ModelController;
using System.Collections.Generic;
using System.Windows;

namespace HL7000.Types
{
    public class Joint : ModelType
    {
        private float _latitude;
        private float _longitude;
        private int _zonePoint;
        private int _xPos;
        private int _yPos;

        private Measurement _measurement = null;

        private uint _dummyId = 0;
        public static uint DUMMYID_T_PART = 0x0400000E;

        #region Constructors
        public Joint(uint handle)
            : base(handle) { }

        public Joint(uint handle, uint phandle)
            : this(handle) {
            _parentHandle = phandle;
        }
        #endregion


        #region Actions

        public override void Update(Controller ctrlr) {
            // Latitude is tried with the invariant culture, then with German formatting (comma
            // decimal separator), and defaults to 0 if both fail. Example: "51.5" parses under the
            // first and "51,5" under the second, as the first takes no group separators.
            string latitude = ctrlr.GetTypeAttribute(_handle, "lat");
            if (!float.TryParse(latitude, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out _latitude))
                if (!float.TryParse(latitude, System.Globalization.NumberStyles.Any,
                    new System.Globalization.CultureInfo("de-DE"), out _latitude))
                    _latitude = 0.0f;
            // Longitude is parsed with en-US and then de-DE formatting. "1,5" fails the first,
            // since Float allows no group separators, and gives 1.5 under the second.
            string longitude = ctrlr.GetTypeAttribute(_handle, "lng");
            if (!float.TryParse(longitude, System.Globalization.NumberStyles.Float,
                           new System.Globalization.CultureInfo("en-US"), out _longitude)) {
                if (!float.TryParse(longitude, System.Globalization.NumberStyles.Any,
                            new System.Globalization.CultureInfo("de-DE"), out _longitude))
                    _longitude = 0.0f;
            }
            // Zone point and both positions fall back to 0 when missing or non-numeric.
            if (!int.TryParse(ctrlr.GetTypeAttribute(_handle, "zp"), out _zonePoint))
                _zonePoint = 0;
            if (!int.TryParse(ctrlr.GetTypeAttribute(_handle, "xPos"), out _xPos))
                _xPos = 0;
            if (!int.TryParse(ctrlr.GetTypeAttribute(_handle, "yPos"), out _yPos))
                _yPos = 0;
        }

        public override void Create(Controller ctrlr) {
            base.Create(ctrlr);
            Measurement m = GetMeasurment();
            if (m != null) {
            }
        }

        /// <summary>
        /// Returns the result of the base removal.
        /// </summary>
        public override bool Remove() {
            // Returns false without any lookup when the base removal fails.
            if (base.Remove()) {
                Measurement m = GetMeasurment();
                if (m != null) {
                }
                return true;
            }
            return false;
        }


        public override void Edit(Controller ctrlr) {
        }

        /// <summary>
        /// Copies position data only; ZonePoint, DummyId and the Measurement link are left as they
        /// are. Each setter writes its attribute immediately.
        /// </summary>
        public void Copy(Joint joint) {
            Latitude = joint.Latitude;
            Longitude = joint.Longitude;
            XPos = joint.XPos;
            YPos = joint.YPos;
        }

        public Measurement GetMeasurment() {
            // A Measurement assigned through the property wins; otherwise the lookup runs on every
            // call, as its result is not stored.
            if (_measurement != null) return _measurement;
            Measurement m = null;
            // With no stored parent handle, the controller is asked for the parent of this handle;
            // otherwise the stored handle is looked up directly. A parent that is not a
            // Measurement gives null.
            if (_parentHandle == 0)
                m = Controller.GetParentType(_handle) as Measurement;
            else
                m = Controller.GetType(_parentHandle) as Measurement;
            return m;
        }

        #endregion


        #region Properties
        public float Latitude {
            get { return _latitude; }
            set {
                _latitude = value;
                // Written with the round-trip format and en-US culture, so 51.5f becomes "51.5", a
                // form the first parse in Update reads back. The final argument is false here and
                // for ZonePoint and XPos, and true for Longitude and YPos.
                Controller.SetTypeAttribute(this, "lat", _latitude.ToString("R", new System.Globalization.CultureInfo("en-US")), false);
            }
        }
        public float Longitude {
            get { return _longitude; }
            set {
                _longitude = value;
                Controller.SetTypeAttribute(this, "lng", _longitude.ToString("R", new System.Globalization.CultureInfo("en-US")), true);
            }
        }
        public int ZonePoint {
            get { return _zonePoint; }
            set {
                _zonePoint = value;
                Controller.SetTypeAttribute(this, "zp", _zonePoint.ToString(), false);
            }
        }
        public int XPos {
            get { return _xPos; }
            set {
                _xPos = value;
                Controller.SetTypeAttribute(this, "xPos", _xPos.ToString(), false);
            }
        }
        public int YPos {
            get { return _yPos; }
            set {
                _yPos = value;
                Controller.SetTypeAttribute(this, "yPos", _yPos.ToString(), true);
            }
        }
        /// <summary>
        /// A plain field: setting it writes no attribute, and GetMeasurment returns it ahead of any
        /// lookup.
        /// </summary>
        public Measurement Measurement {
            get { return _measurement; }
            set { _measurement = value; }
        }
        public uint DummyId {
            get { return _dummyId; }
            set { _dummyId = value; }
        }

        #endregion

    }
}
