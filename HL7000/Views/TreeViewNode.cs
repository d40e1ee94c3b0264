/*
 * These are WPF tree nodes that show a model item as an icon followed by a caption. The base node
 * builds its header once, at construction. Create and Remove store the controller and tree, and
 * Update asks the model type to create itself. The root node sorts its model type into a kind
 * string. Its Create reads the caption from a matching "daten.ini" file, picks the icon and its
 * size by kind, and then sets the data location setting to a fixed folder under the user's
 * documents folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using ModelController;
using System.Windows;
using HL7000.Controllers;
using HL7000.Model;
using HL7000.Model.Types;
using HL7000.MultiLanguage;

namespace HL7000.Views
{
    /// <summary>
    /// The header is a horizontal StackPanel holding the shared symbol image and the caption text
    /// block, which subclasses fill in later.
    /// </summary>
    public class TreeViewNode : TreeViewItem
    {
        #region Fields
        private ModelController.ModelType _type;
        protected string _name;
        protected string _types;
        protected uint _modelHandle;
        protected HL7000Controller _controller;
        protected TreeViewControl treeControl;

        protected Image symbol = new Image();
        protected TextBlock text = new TextBlock();
        #endregion


        #region Constructor
        public TreeViewNode(ModelType type)
        {
            // No null check is made here, but Update tests _type for null before using it.
            _type = type;
            Initialize();
        }

        public void Initialize()
        {
            StackPanel header = new StackPanel();
            header.Orientation = Orientation.Horizontal;
            Header = header;

            symbol.VerticalAlignment = VerticalAlignment.Center;
            symbol.Height = 24;
            symbol.Width = 24;
            header.Children.Add(symbol);

            text.VerticalAlignment = VerticalAlignment.Center;
            header.Children.Add(text);
        }
        #endregion


        #region Methods
        /// <summary>
        /// The cast uses "as", so a controller that is not an HL7000Controller leaves _controller
        /// null instead of throwing.
        /// </summary>
        public virtual void Create(Controller ctrlr, TreeViewControl tree)
        {
            _controller = ctrlr as HL7000Controller;
            treeControl = tree;
        }

        /// <summary>
        /// The model type gets the controller to build itself; a node made with a null type does
        /// nothing.
        /// </summary>
        public virtual void Update(Controller ctrlr)
        {
            if (_type != null)
            {
                _type.Create(ctrlr);
            }
        }

        /// <summary>
        /// Records the same state as Create; subclasses add the visual removal.
        /// </summary>
        public virtual void Remove(Controller ctrlr, TreeViewControl tree)
        {
            _controller = ctrlr as HL7000Controller;
            treeControl = tree;
        }
        #endregion


        #region Properties
        public ModelType Type
        {
            get { return _type; }
        }

        public TreeViewControl TreeFrm
        {
            get { return treeControl; }
            set { treeControl = value; }
        }

        public uint ModelHandle
        {
            get { return _modelHandle; }
            set { _modelHandle = value; }
        }
        #endregion
    }

    #region ----------------------   Root Folder Node   ----------------------
    public class TreeViewNodeRoot : TreeViewNode
    {
        public List<string> comment_ini = new List<string>();
        public TreeViewNodeRoot(ModelType type)
            : base(type)
        {
            // Matches the string from the type's ToString against full type names; a mismatch
            // falls through to the folder case.
            if (type.ToString() == "HL7000.Model.Types.PinPointing")
            {
                _name = type.Name;
                _types = "PinPointing";
            }
            else if (type.ToString() == "HL7000.Model.Types.H2Sensor")
            {
                _name = type.Name;
                _types = "H2Sensor";
            }
            else if (type.ToString() == "HL7000.Model.Types.Levelmeasurement")
            {
                _name = type.Name;
                _types = "Levelmeasurement";
            }
            else if (type.ToString() == "HL7000.Model.Types.Pipelocating")
            {
                _name = type.Name;
                _types = "Pipelocating";
            }
            else if (type.ToString() == "HL7000.Model.Types.Longtermmeasurement")
            {
                _name = type.Name;
                _types = "Longtermmeasurement";
            }
            else if (type.ToString() == "HL7000.Types.Folder")
            {
                // The folder named "Messungen" is shown under the localized measurement name.
                // Every other folder keeps its own name.
                if (type.Name == "Messungen")
                    _name = StringResource.Measurement;
                else
                    _name = type.Name;

                _types = "Folder";

            }
            else
            {
                if (type.Name == "Messungen")
                    _name = StringResource.Measurement;
                else
                    _name = type.Name;
                _types = "Folder";
            }

        }

        public override void Create(Controller ctrlr, TreeViewControl tree)
        {
            HL7000Controller c_controller = ctrlr as HL7000Controller;
            // A node named "wav_temp" gets no caption or icon, but the location reset at the end
            // still runs.
            if (_name != "wav_temp")
            {
                base.Create(ctrlr, tree);
                if (_name == StringResource.Measurement) text.Text = _name;
                string test = "";
                string path2;
                // Searches every subfolder recursively and keeps the last file whose parent folder
                // name equals the node name. For example, "...\meas\M1\daten.ini" matches a node
                // named "M1" because arr[count-2] is "M1".
                foreach (string str in Directory.GetFiles(Properties.Settings.Default.location, "*daten.ini*", SearchOption.AllDirectories))
                {
                    string[] arr = str.Split('\\');
                    int count = arr.Count();
                    if (_name == arr[count - 2])
                    {
                        test = str;
                    }
                }

                // If no file matched, path2 stays empty, File.Exists is false and the caption is
                // left unchanged.
                path2 = test;
                comment_ini.Clear();
                if (System.IO.File.Exists(path2))
                {
                     
                    // mode turns false if any line anywhere in the file contains "Pfad". This
                    // decides how an empty caption is handled below.
                    bool mode = true;
                    foreach (string line in System.IO.File.ReadAllLines(path2, Encoding.UTF8))
                    {
                        if (line.Contains("Pfad"))
                        {
                            mode = false;
                        }
                    }

                    // Every line starting "Baumanzeige=" overwrites the caption, so the last such
                    // line decides it. Only the text between the first and second '=' is used, so
                    // a name containing '=' is cut short.
                    foreach (string line in System.IO.File.ReadAllLines(path2, Encoding.UTF8))
                    {
                        if (line.StartsWith("Baumanzeige="))
                        {
                            char[] delimiter = new char[] { '=' };
                            string[] split = line.Split(delimiter);
                            // When "Pfad" was found, an empty value is shown as "M1". Otherwise an
                            // empty value blanks the caption.
                            if(!mode)
                            {
                                if(split[1]=="")
                                {
                                    text.Text = "M1";
                                }
                                else
                                {
                                    text.Text = split[1];
                                }
                               
                            }
                            else
                            {
                                text.Text = split[1];
                            }
                        }
                    }
                }

                // Each model kind maps to its own symbol from the tree control. Folders and
                // unknown kinds both use the root symbol.
                if (_types == "PinPointing") symbol.Source = tree.SymbolPPT;
                else if (_types == "H2Sensor") symbol.Source = tree.SymbolH2;
                else if (_types == "Longtermmeasurement") symbol.Source = tree.SymbolLongtermmeas;
                else if (_types == "Levelmeasurement") symbol.Source = tree.SymbolLevelmeas;
                else if (_types == "Pipelocating") symbol.Source = tree.SymbolPipeloc;
                else if (_types == "Folder") symbol.Source = tree.SymbolRoot;
                else symbol.Source = tree.SymbolRoot;

                // These sizes replace the 24-pixel default set in Initialize: folders get 20
                // pixels and measurement types get 25.
                if(_types=="Folder")
                {
                    symbol.Height = 20;
                    symbol.Width = 20;
                }
                else
                {
                    symbol.Height = 25;
                    symbol.Width = 25;

                }
            }
            // This overwrites the setting read by the file search above, so every later Create
            // searches this folder.
            Properties.Settings.Default.location = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ObvoLix\\HL7000\\data\\meas";

        }

        /// <summary>
        /// Removal only hides the icon, leaving the caption in place, and then forces the tree to
        /// recompute its layout.
        /// </summary>
        public override void Remove(Controller ctrlr, TreeViewControl tree)
        {
            base.Remove(ctrlr, tree);
            symbol.Visibility = Visibility.Hidden;
            tree.UpdateLayout();
        }

        /// <summary>
        /// Left empty on purpose, so root nodes never pass the controller to their model type as
        /// the base Update does.
        /// </summary>
        public override void Update(Controller ctrlr)
        {
        }
    }
    #endregion ---------------------------------------------------------------

}
