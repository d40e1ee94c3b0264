/*
 * Keeps two stacks of handlers. Pushing a new step clears the redo stack. Undo and Redo move
 * handlers between the stacks, calling them in order until a target handler has been processed.
 */
using System.Collections.Generic;

namespace ModelController.UndoRedo
{
    public class UndoRedoManager
    {
        public UndoRedoManager()
        {
        }

        /// <summary>
        /// Any new action invalidates previously undone steps, so the redo stack is emptied.
        /// </summary>
        public void Push(UndoRedoHandler handler)
        {
            _undoList.Push(handler);
            _redoList.Clear();
        }

        /// <summary>
        /// Undoes every handler pushed after the target as well as the target itself, most recent
        /// first. The target must be on the undo stack, or popping continues until Stack.Pop throws
        /// on an empty stack.
        /// </summary>
        public void Undo(UndoRedoHandler handler)
        {
            UndoRedoHandler tmpHandler = null;
            do
            {
                // is there undo?
                tmpHandler = _undoList.Pop();
                if (tmpHandler != null)
                {
                    tmpHandler.Undo();
                    _redoList.Push(tmpHandler);
                }
            }
            while (tmpHandler != handler);
        }

        /// <summary>
        /// Mirrors Undo: redoes handlers up to and including the target and moves each back onto
        /// the undo stack.
        /// </summary>
        public void Redo(UndoRedoHandler handler)
        {
            UndoRedoHandler tmpHandler = null;
            do
            {
                // is there redo?
                tmpHandler = _redoList.Pop();
                if (tmpHandler != null)
                {
                    tmpHandler.Redo();
                    _undoList.Push(tmpHandler);
                }
            }
            while (tmpHandler != handler);
        }

        private System.Collections.Generic.Stack<UndoRedoHandler> _undoList = new System.Collections.Generic.Stack<UndoRedoHandler>();
        private System.Collections.Generic.Stack<UndoRedoHandler> _redoList = new System.Collections.Generic.Stack<UndoRedoHandler>();
    }
}
