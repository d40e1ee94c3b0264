/*
 * A modal dialog for renaming a folder in the tree, whose text box starts with the folder's
 * current name. The edited text goes back to the caller through the public folder_edit field. Save
 * and the Enter key both store the text and set DialogResult to true, which WPF allows only for a
 * window opened with ShowDialog. Cancel closes without a result, so ShowDialog returns false, and
 * copies old_folder_name into folder_edit.
 */
using HL7000.Helper;
using HL7000.Types;
using System.Windows;
using System.Windows.Input;
using StringResource = HL7000.MultiLanguage.StringResource;


namespace HL7000.DialogControl
{
    /// <summary>
    /// Interaction logic for EditTreeFolder.xaml
    /// </summary>
    public partial class EditTreeFolder : Window
    {
        private Folder _folder = null;

        /// <summary>
        /// Never set inside this class, so the value Cancel copies into folder_edit stays null
        /// unless the caller assigns it first.
        /// </summary>
        public string old_folder_name;
        public string folder_edit;

        public EditTreeFolder(Folder folder)     
        {
            _folder = folder;
            InitializeComponent();
            this.SetControls();
        }

        public void SetControls(){
            Edit_Tree_Folder.Title = StringResource.Edit_folder;
            lbl_foldername.Content = StringResource.foldername;
            btn_cancel.Content = StringResource.btn_cancel;
            btn_savefolder.Content = StringResource.btn_Save;

            // get text
            folder_name.Text = _folder.Name;
        }

        private void btn_savefolder_Click(object sender, RoutedEventArgs e)
        {                 
            // save folder edit
            folder_edit = folder_name.Text;
            this.DialogResult = true;
            this.Close();
        }

        private void folder_name_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Enter and Key.Return are the same enum value in WPF, so either test alone
            // catches the key.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // save folder edit
                folder_edit = folder_name.Text;
                this.DialogResult = true;
                this.Close();
            }
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            folder_edit = old_folder_name;
            this.Close();
        }              
    }
}
