/*
 * Holds state attached to an exam control: an ID, a Types value, child controls keyed by integer,
 * and optional links to a list view, a checked list box, an exam type and a system area. Both
 * constructors leave Children non-null.
 */
using Mibemex.DataAccess.Provided.ExamElements;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.ExamSystemAreas;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.UIControls;

namespace Cydario.Exam
{
    public class ExamTag
    {
        public int ID;
        public Types Type;

        public Dictionary<int, Control> Children;

        public ExamListView TargetListControl;
        public ExamCheckedListBox SystemAreaControl;

        public clsExamTypesData ExamType;
        public clsExamSystemAreasData SystemArea;

        public ExamTag(int id, Types type, Dictionary<int, Control> children = null)
        {
            ID = id;
            Type = type;

            // A caller's dictionary is kept by reference, not copied, so the caller and this tag
            // both see any later changes.
            if (children == null)
            {
                Children = new Dictionary<int, Control>();
            }
            else
            {
                Children = children;
            }
        }

        public ExamTag()
        {
            Children = new Dictionary<int, Control>();
        }
    }
}
