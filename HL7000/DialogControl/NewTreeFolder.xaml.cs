/*
 * A modal dialog that asks for the name of a new tree folder, with captions taken from the string
 * resources. Save or Enter copy the text box into the public folder_new field and set DialogResult
 * to true. Cancel only closes the window, so folder_new stays null and ShowDialog returns false.
 */
using System.Windows;
using System.Windows.Input;
using StringResource = HL7000.MultiLanguage.StringResource;

namespace HL7000.DialogControl
{
    /// <summary>
    /// Interaction logic for NewTreeFolder.xaml
    /// </summary>
    public partial class NewTreeFolder : Window
    {
        public string folder_new;
        public NewTreeFolder()
        {
            InitializeComponent();
            this.New_folder.Title = StringResource.NewFolder;
            this.lbl_Name.Content = StringResource.Name;
            this.btn_cancel.Content = StringResource.btn_cancel;
            this.btn_savefolder.Content = StringResource.btn_Save;
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void folder_name_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Enter and Key.Return share one enum value, so either comparison alone would
            // catch the key.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // save folder edit
                folder_new = foldernew_name.Text;
                this.DialogResult = true;
                this.Close();
            }
        }

        private void btn_savefolder_Click(object sender, RoutedEventArgs e)
        {
            // save folder edit
            folder_new = foldernew_name.Text;
            this.DialogResult = true;
            this.Close();
        }

    }
}
