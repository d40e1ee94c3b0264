using HL7000.Controllers;
using HL7000.Helper;
using HL7000.Model.Types;
using HL7000.Types;
using ModelController;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HL7000.Views
{
    /// <summary>
    /// Measurement tree: one TreeViewNodeRoot for each item the controller inserts, kept in step
    /// with the controller's events; the selected node becomes the controller's selection.
    /// </summary>
    public class TreeViewControl : TreeView
    {
        private HL7000Controller _controller;
        private Dictionary<uint, TreeViewNodeRoot> _nodes = new Dictionary<uint, TreeViewNodeRoot>();

        public ImageSource SymbolRoot { get; } = UIResouces.SetImageSource("pack://application:,,,/Resources/folder.ico");
        public ImageSource SymbolPPT { get; } = UIResouces.SetImageSource("pack://application:,,,/Resources/Pinpointing_ws.png");
        public ImageSource SymbolH2 { get; } = UIResouces.SetImageSource("pack://application:,,,/Resources/H2-Sensor_ws.png");
        public ImageSource SymbolLevelmeas { get; } = UIResouces.SetImageSource("pack://application:,,,/Resources/Levelmeasurement_ws.png");
        public ImageSource SymbolPipeloc { get; } = UIResouces.SetImageSource("pack://application:,,,/Resources/Pipelocating_ws.png");
        public ImageSource SymbolLongtermmeas { get; } = UIResouces.SetImageSource("pack://application:,,,/Resources/Longtermmeasurement_ws.png");

        public void Initialize(Controller ctrlr)
        {
            _controller = ctrlr as HL7000Controller;
            _controller.ModelInserted += ModelInsertedHandler;
            _controller.ModelChanged += ModelChangedHandler;
            _controller.ModelRemoved += ModelRemovedHandler;
            SelectedItemChanged += SelectedItemChangedHandler;
        }

        private void ModelInsertedHandler(ModelType item, Controller ctrlr)
        {
            TreeViewNodeRoot node = new TreeViewNodeRoot(item);
            node.ModelHandle = item.Handle;
            node.Create(ctrlr, this);

            TreeViewNodeRoot parent;
            if (_nodes.TryGetValue(item.ParentHandle, out parent))
                parent.Items.Add(node);
            else
                Items.Add(node);
            _nodes[item.Handle] = node;
        }

        private void ModelChangedHandler(ModelType item, Controller ctrlr)
        {
            TreeViewNodeRoot node;
            if (!_nodes.TryGetValue(item.Handle, out node))
                return;
            if (!(item is Folder))
            {
                node.Create(ctrlr, this);
                return;
            }
            // A node finds its daten.ini by the name it was made with, which a folder's rename
            // moves away; once the rename is done, the node takes the caption of a node made anew.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TreeViewNodeRoot renamed = new TreeViewNodeRoot(item);
                renamed.Create(ctrlr, this);
                ((TextBlock)((StackPanel)node.Header).Children[1]).Text = ((TextBlock)((StackPanel)renamed.Header).Children[1]).Text;
            }));
        }

        private void ModelRemovedHandler(ModelType item, Controller ctrlr)
        {
            TreeViewNodeRoot node;
            if (!_nodes.TryGetValue(item.Handle, out node))
                return;
            _nodes.Remove(item.Handle);
            node.Remove(ctrlr, this);
            // The node leaves once the model type has finished its removal, which still reads the
            // controller's selection; taking the node out selects its parent.
            Dispatcher.BeginInvoke(new Action(() => ((ItemsControl)node.Parent).Items.Remove(node)));
        }

        private void SelectedItemChangedHandler(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewNode node = SelectedItem as TreeViewNode;
            if (node == null)
                return;

            ModelType type = node.Type;
            _controller.selectedInTree = type;
            _controller.selectedInTreeName = type.Name;
            // The audio view picks its diagram by this kind.
            if (type is PinPointing)
                _controller.messungsart = "Pinpointing";
            else if (type is Pipelocating)
                _controller.messungsart = "Pipelocating";
            else if (type is Levelmeasurement)
                _controller.messungsart = "Levelmeasurement";
            else if (type is Longtermmeasurement)
                _controller.messungsart = "Longtermmeasurement";
            else if (type is H2Sensor)
                _controller.messungsart = "H2-Sensor";
            else
                _controller.messungsart = "keine";
            _controller.SelectType(new List<ModelType> { type });
        }
    }
}
