/*
 * Holds one undoable step tied to a ModelType, with Undo and Redo supplied by subclasses.
 */
namespace ModelController.UndoRedo
{
    public abstract class UndoRedoHandler
    {
        public UndoRedoHandler(ModelType type)
        {
            _type = type;
        }

        protected string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public abstract void Undo();

        public abstract void Redo();

        private ModelType _type;
        private string _name = "";
    }
}
