/*
 * Shows a welcome window with a combo box of native language names, then opens the main window
 * after five seconds unless the user is choosing a language. Opening the drop-down stops the
 * timer, and closing it starts the timer again. Each selection sets the current thread's UI
 * culture and saves the language code as the default setting.
 */
using HL7000.MultiLanguage;
using HL7000.Properties;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;


namespace HL7000
{
    public partial class Welcome : Window
    {
        public Welcome()
        {
            InitializeComponent();
            SetupLanguage();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 5); // auto-welcome after 5 seconds
            dispatcherTimer.Start();
        }

        private System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first keeps later ticks from opening more main windows. The
            // welcome window is hidden, not closed.
            dispatcherTimer.Stop();
            this.Hide();
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }

        // To stop the timer when language selection is visited by user
        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            if (cmb != null)
            {
                var index = cmb.SelectedIndex;
                // A negative index, such as when nothing is selected, falls back to the first
                // language. Item positions match LanguageList order because SetupLanguage adds the
                // items in that order.
                var langauge = LanguageService.LanguageList.ElementAt((index >= 0) ? index : 0);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(langauge.Code);
                Settings.Default.defaultLanguage = langauge.Code;
                Settings.Default.Save();
            }
        }

        private void SetupLanguage()
        {
            foreach (var item in LanguageService.LanguageList)
            {
                comboBoxLanguage.Items.Add(CultureInfo.GetCultureInfo(item.Code).NativeName);
            }
            string appLanguage = Settings.Default.defaultLanguage;
            comboBoxLanguage.Text = CultureInfo.GetCultureInfo(appLanguage).NativeName;
        }

        private void comboBoxLanguage_DropDownClosed(object sender, EventArgs e)
        {
            dispatcherTimer.Start();
        }
    }
}
