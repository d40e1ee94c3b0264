/*
 * Opens a window that hosts the map view, gives it the application controller and sets the
 * controller's BigMapOpen flag to true; the title comes from the string resources.
 */
using HL7000.MultiLanguage;
using ModelController;
using System.Windows;
using HL7000.Controllers;

namespace HL7000.DialogControl
{
    /// <summary>
    /// Interaction logic for BigMap.xaml
    /// </summary>
    public partial class BigMap : Window
    {
        private HL7000Controller _controller = null;

        public BigMap(Controller ctrlr)
        {
            InitializeComponent();
            this.Big_Map.Title = StringResource.Map;
            Initialize(ctrlr);
        }
        /// <summary>
        /// Public, so it can be called again with another controller; each call binds the map view
        /// to it and sets the flag again.
        /// </summary>
        public void Initialize(Controller ctrlr)
        {
            _controller = ctrlr as HL7000Controller;
            this.mapViewControl.Initialize(_controller);
            _controller.BigMapOpen = true;
        }

    }
}
