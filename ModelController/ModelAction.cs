/*
 * Walks a handle subtree depth-first. Subclasses supply Begin and End, and the controller's
 * GetChildren drives the recursion. The EAction values returned decide whether children are
 * visited, whether siblings are skipped and whether End runs.
 */
using System.Collections.Generic;

namespace ModelController
{
    public abstract class ModelAction
    {
        public ModelAction(Controller ctrlr)
        {
            _controller = ctrlr;
        }

        /// <summary>
        /// The returned value is Begin's result or the last child's result; End's own result is
        /// discarded. Example: with children A, B, C, if B returns Stop then C is skipped, End is
        /// not called, and Stop propagates to every ancestor. A leaf whose Begin returns Continue
        /// gets End immediately.
        /// </summary>
        public ModelAction.EAction Apply(uint handle)
        {
            EAction eRet = EAction.EActionContinue;

            eRet = Begin(handle);
            if (eRet == EAction.EActionContinue)
            {
                List<uint> childList = new List<uint>();
                _controller.GetChildren(handle, childList);
                foreach (uint child in childList)
                {
                    eRet = Apply(child);
                    if (eRet == EAction.EActionReject)
                        continue;
                    else
                        if (eRet == EAction.EActionStop)
                            break;
                }

                if (eRet == EAction.EActionReject || eRet == EAction.EActionContinue)
                    End(handle);
            }

            return eRet;
        }

        /// <summary>
        /// Apply compares by name only, so the numeric values have no effect in the code shown.
        /// </summary>
        public enum EAction
        {
            EActionStop = -1,
            EActionReject = 0,
            EActionContinue = 1,
        }

        /// <summary>
        ///  嵌套调用
        ///  1.Begin，对当前结构处理；
        ///  2.递归调用 Apply，对子结构处理；
        ///  3.End，对当前结构处理；
        ///  
        ///  Begin返回
        ///      Reject/Stop    直接返回
        ///      
        ///  Apply对子节点的结果
        ///      Reject  继续对子节点处理
        ///      Stop    直接返回
        /// 
        /// </summary>
        protected abstract EAction Begin(uint handle);
        /// <summary>
        /// Runs after all children, or after a child Stop only if that Stop came from the loop.
        /// </summary>
        protected abstract EAction End(uint handle);

        protected Controller _controller;
    }

}
