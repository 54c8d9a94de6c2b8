// Stand-in for the TreeView package: the controller's list of nodes (id, parent id, name) that TaskNoteForm fills.
using System.Collections.Generic;
using UnityEngine;

namespace TreeView
{
    /// <summary>One node of the tree: its id, the id of its parent and its label.</summary>
    public class SpatialStructure
    {
        public SpatialStructure(int id, int parentId, string name) { }
    }

    public class TreeViewController : MonoBehaviour
    {
        public List<SpatialStructure> _spatialList = new List<SpatialStructure>();
    }
}
