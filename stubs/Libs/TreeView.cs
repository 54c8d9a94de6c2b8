// Stand-in for the TreeView package: the controller's list of nodes that TaskNoteForm fills; a node keeps nothing, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace TreeView
{
    /// <summary>One node of the tree (its id, parent id and label are taken and not kept).</summary>
    public class SpatialStructure
    {
        public SpatialStructure(int id, int parentId, string name) { }
    }

    public class TreeViewController : MonoBehaviour
    {
        public List<SpatialStructure> _spatialList = new List<SpatialStructure>();
    }
}
