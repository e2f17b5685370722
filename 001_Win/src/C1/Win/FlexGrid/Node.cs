using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.Win.FlexGrid.Util.BaseControls;

namespace C1.Win.FlexGrid
{
  /// <summary>
  /// Provides methods and properties to work with tree nodes.
  /// </summary>
  /// <example>
  /// <code>
  ///	  C1.Win.FlexGrid.Node nd;
  ///
  ///	  // set top-level node's level:
  ///	  c1FlexGrid1.Rows[1].Node.Level = 0;
  ///	  nd = c1FlexGrid1.Rows[2].Node;
  ///
  ///	  // add some child nodes to the second row:
  ///	  nd.AddNode(NodeTypeEnum.LastChild, "First");
  ///	  nd.AddNode(NodeTypeEnum.LastChild, "Second");
  ///	  nd.AddNode(NodeTypeEnum.LastChild, "Third");
  ///	  nd.AddNode(NodeTypeEnum.LastChild, "Fourth");
  ///	  nd.AddNode(NodeTypeEnum.LastChild, "Fifth");
  ///
  ///	  // remove some nodes:
  ///	  c1FlexGrid1.Rows[2].Node.FirstChild.RemoveNode();
  ///
  ///	  // move nodes:
  ///	  c1FlexGrid1.Rows[2].Node.FirstChild.Move(NodeMoveEnum.Down);
  ///
  ///	  // sort nodes:
  ///	  c1FlexGrid1.Rows[2].Node.Sort(SortFlags.Ascending);
  /// </code>
  /// </example>
  public class Node
  {
    private Row _row;

    internal Node(Row row)
    {
      if (!row.IsNode)
      {
        throw new ArgumentException(RuntimeStrings.Errors.SourceRowNotNode);
      }
      _row = row;
    }

    /// <summary>Gets or sets the node's level.</summary>
    [DefaultValue(0)]
    public int Level
    {
      get
      {
        return _row._lev;
      }
      set
      {
        // Compared after truncation to short, so a value that maps onto the same short is ignored.
        if (_row._lev == (short)value)
        {
          return;
        }

        GridModel view = _row._collection.Model;
        if (value >= 0)
        {
          // A row moving off level 0 takes the nearest shallower node above it as its parent
          // instead of searching by index.
          if ( this.Row._lev == 0 && value > 0 )
          {
            Row prevRow = this.Row.Index > 0 ? view._rows[this.Row.Index - 1] : null;
            if (prevRow != null && prevRow.IsNode)
            {
              // For example, if the previous row is at level 3 and value is 1, this walks up to
              // that row's level-0 ancestor.
              Row currentParent = FindActualParent(prevRow, value);
              if (currentParent != null)
              {
                currentParent.AddChild(this.Row);
              }
              // When no shallower ancestor exists, only the level changes and no parent link is
              // created.
              _row._lev = (short)value;
            }
            else
            {
              _row._lev = (short)value;
              UpdateParentLink();
            }

          }
          else
          {
            // Detached first so the search below does not find the row's old parent.
            _row.DetachNode();
            
            bool levelWasIncreased = _row._lev < value;
            _row._lev = (short)value;
            if (levelWasIncreased)
            {
              // When the level goes deeper, the first child is split off and becomes the new
              // anchor; the remaining children are re-parented to its parent, or dropped from the
              // tree when it has none.
              if (this.Row._children.Any())
              {
                Row group = this.Row._children.First();
                this.Row.RemoveChild(group);
                group.Node.UpdateParentLink();
                if (group._parent != null)
                {
                  foreach (var node in this.Row._children.ToList())
                  {
                    node.MoveNodeTo(group._parent);
                  }
                }
                else
                {
                  foreach (var node in this.Row._children.ToList())
                  {
                    this.Row.RemoveChild(node);
                  }
                }
              }
            }
            UpdateParentLink();
            // The rows now at the deeper level below this one are adopted as children after
            // relinking.
            foreach (var nd in this.Row.Node.Nodes)
            {
              nd.Row.MoveNodeTo(this.Row);
            }
          }
        }
        else
        {
          // A negative level is stored without touching the tree links.
          _row._lev = (short)value;
        }

        if (this.Row._parent != null)
        {
          // The row inherits visibility from its new parent's collapsed state.
          this.Row.SetNodeState(RowFlags.Hidden, this.Row._parent.Node.Collapsed);
        }

        if (view.SuppressUpdate <= 0)
        {
          _row._collection.InvalidateLayout();
          _row._collection.ChangeNotification(GridChangedTypeEnum.RepaintGrid);
        }
      }
    }

    internal void UpdateParentLink()
    {
      LinkToParent(Row.SafeIndex);
    }
    internal void LinkToParent(int index)
    {
      var parent = FindNode(NodeTypeEnum.Parent, index);
      if (parent != null)
      {
        parent.Row.AddChild(this.Row);
        if((this.Row.Grid as ScrollableControl)._suspendLayoutCount == 0)
          parent.Row.ResetNodesState();
      }
    }
    private Row FindActualParent(Row row, int level)
    {
      if (row._lev > level )
      {
        return row._parent == null ? null : FindActualParent(row._parent, level);
      }
      if (row._lev == level)
      {
        return row._parent;
      }
      // row._lev < level
      return row;
    }
    // Collapse and expand tree nodes.

    /// <summary>Gets or sets a value that indicates whether the node is collapsed.</summary>
    /// <remarks>
    /// When a node is collapsed, its children become invisible. Use
    /// the Level property together with the Collapsed property to
    /// work with tree grids.
    /// Group rows can be collapsed by clicking on the node indicator,
    /// or by changing this property.
    /// </remarks>
    [DefaultValue(false)]
    public bool Collapsed
    {
      get
      {
        return (_row._rowState & RowFlags.Collapsed) != 0;
      }
      set
      {
        if (this.Collapsed == value)
        {
          return;
        }

        int index = _row.SafeIndex;
        GridModel view = _row._collection.Model;
        // The BeforeCollapse handler may set CancelAction, which is checked before any state
        // changes.
        view.ChangeNotification(GridChangedTypeEnum.BeforeCollapse, index, -1);

        // if action is cancelled then return:
        if (view._tree.CancelAction)
        {
          return;
        }

        // get this node's children:
        System.Drawing.Point rg = GetChildRange();
        // A node with no children can never stay collapsed; a stale flag is cleared and nothing
        // else happens.
        if (rg.X < 0)
        {
          // no children: cannot collapse
          if (Collapsed)
          {
            _row.SetNodeState(RowFlags.Collapsed, false);
            view.ChangeNotification(GridChangedTypeEnum.RepaintGrid);
          }
          return;
        }

        // set collapsed
        _row.SetNodeState(RowFlags.Collapsed, value);

        RowCollection rows = view._rows;
        // Rows are walked in the same direction the tree is stored in; in reverse storage a node's
        // children lie above it.
        if (view._direction == 0)
        {
          // forward action - older rows first:
          for (int i = rg.X; i <= rg.Y; i++)
          {
            Row row = rows[i];

            // skip filler and detail rows
            if (row._isStatType || row is DetailRow)
            {
              continue;
            }

            // expand or collapse this row
            RowWithDetails rwd = row as RowWithDetails;
            if (rwd != null)
            {
              rwd._detailsCollapsed = value;
            }
            else
            {
              // Rows that have details fold their detail section instead of being hidden.
              row.SetNodeState(RowFlags.Hidden, value);
            }

            // if action is expanding, and row is collapsed node, skip children...
            if (!value && row.IsNode && (row._rowState & RowFlags.Collapsed) != 0)
            {
              System.Drawing.Point p = row.Node.GetChildRange();
              if (p.Y >= 0)
              {
                i = p.Y;
              }
            }
          }
        }
        else
        {
          // reverse action - newer rows first:
          for (int i = rg.Y; i >= rg.X; i--)
          {
            Row row = rows[i];

            // skip filler and detail rows
            if (row._isStatType || row is DetailRow)
            {
              continue;
            }

            // expand or collapse this row
            RowWithDetails rwd = row as RowWithDetails;
            if (rwd != null)
            {
              rwd._detailsCollapsed = value;
            }
            else
            {
              row.SetNodeState(RowFlags.Hidden, value);
            }

            // if action is expanding, and row is collapsed node, skip children...
            if (!value && row.IsNode && (row._rowState & RowFlags.Collapsed) != 0)
            {
              System.Drawing.Point p = row.Node.GetChildRange();
              if (p.X >= 0)
              {
                i = p.X;
              }
            }
          }
        }

        // recalc offsets and update scroll bars if this action is not frozen
        if (view.SuppressUpdate <= 0)
        {
          rows.InvalidateLayout();
        }

        // notify user and return
        view.ChangeNotification(GridChangedTypeEnum.AfterCollapse, index, -1);
      }
    }

    /// <summary>Gets or sets a value that indicates whether the node is expanded.</summary>
    public bool Expanded
    {
      get { return !Collapsed; }
      set { Collapsed = !value; }
    }

    /// <summary>Returns the number of direct child nodes.</summary>
    public int Children
    {
      get
      {
        // The range covers every descendant, so only nodes exactly one level deeper are counted.
        System.Drawing.Point p = GetSubtreeRange(true);
        if (p.X < 0 || p.Y < 0)
        {
          return 0;
        }

        int cnt = 0;
        int lvl = _row._lev + 1;
        GridModel view = _row._collection.Model;
        for (int i = p.X; i <= p.Y; i++)
        {
          if (view._rows[i].IsNode && view._rows[i]._lev == lvl)
          {
            cnt++;
          }
        }
        return cnt;
      }
    }

    /// <summary>
    /// Gets or sets the Image content displayed in the cell in the tree column.
    /// </summary>
    /// <remarks>Images are not tied to color themes.</remarks>
    public Image Image
    {
      get
      {
        GridModel view = _row._collection.Model;
        int r = _row.SafeIndex;
        // The getters and setters below throw when the tree column index is out of range.
        int c = GetTreeColumn();
        CellRange rg = new CellRange(view, r, c);
        return rg.Image;
      }
      set
      {
        GridModel view = _row._collection.Model;
        int r = _row.SafeIndex;
        int c = GetTreeColumn();
        CellRange rg = new CellRange(view, r, c);
        rg.Image = value;
      }
    }

    /// <summary>Gets or sets the Object this node is associated with.</summary>
    public object Key
    {
      get { return _row.UserData; }
      set { _row.UserData = value; }
    }

    /// <summary>Gets or sets the Object this node is associated with at the grid column at the tree - outline column.</summary>
    public object Data
    {
      get
      {
        GridModel view = _row._collection.Model;
        int r = _row.SafeIndex;
        int c = GetTreeColumn();
        return view.GetData(r, c);
      }
      set
      {
        GridModel view = _row._collection.Model;
        int r = _row.SafeIndex;
        int c = GetTreeColumn();
        view.SetData(r, c, value);
      }
    }

    /// <summary>
    /// Gets or sets the value of the checkbox displayed in the cell in the tree column.
    /// </summary>
    public CheckEnum Checked
    {
      get
      {
        GridModel view = _row._collection.Model;
        int r = _row.SafeIndex;
        int c = GetTreeColumn();
        return view.GetCheck(r, c);
      }
      set
      {
        GridModel view = _row._collection.Model;
        int r = _row.SafeIndex;
        int c = GetTreeColumn();
        view.SetCheck(r, c, value);
      }
    }

    /// <summary>Returns the Row this node is associated with.</summary>
    public Row Row
    {
      get
      {
        return _row;
      }
    }

    /// <summary>
    /// Returns the CellRange that includes this node and all its child nodes.
    /// </summary>
    /// <returns>CellRange that includes this node and all its child nodes.</returns>
    public CellRange GetCellRange()
    {
      GridModel view = _row._collection.Model;
      System.Drawing.Point p = GetChildRange();
      int i = _row.SafeIndex;
      // The range is widened to include the node row itself, whichever side its children lie on.
      if (p.X < 0 || p.X > i)
      {
        p.X = i;
      }
      if (p.Y < 0 || p.Y < i)
      {
        p.Y = i;
      }

      // return cellrange
      return new CellRange(view, p.X, 0, p.Y, view._cols.Count - 1);
    }

    /// <summary>
    /// Returns a Node at the specified position relative to this one.
    /// </summary>
    /// <param name="position">A NodeTypeEnum value that specifies the position.</param>
    /// <returns>A Node object at the specified position or null reference if none.</returns>
    public Node GetNode(NodeTypeEnum position)
    {
      return FindNode(position, Row.SafeIndex);
    }

    internal Node FindNode(NodeTypeEnum position, int index)
    {
      int irow = FindIndexByType(position, index);
      // A new Node wrapper is created on each call, so two wrappers for one row are distinct
      // objects.
      return irow < 0
        ? null
        : new Node(_row._collection.Model._rows[irow]);
    }

    /// <summary>
    /// Returns the parent Node of this one.
    /// </summary>
    /// <returns>A Node object at the specified position.</returns>
    public Node Parent
    {
      get { return GetNode(NodeTypeEnum.Parent); }
    }

    /// <summary>
    /// Returns the previous Node of this one.
    /// </summary>
    /// <returns>A Node object at the specified position.</returns>
    public Node PrevNode
    {
      get { return GetNode(NodeTypeEnum.PreviousSibling); }
    }

    /// <summary>
    /// Returns the previous (visible) Node of this one.
    /// </summary>
    /// <returns>A Node object at the specified position.</returns>
    public Node PrevVisibleNode
    {
      get { return GetNode(NodeTypeEnum.PreviousVisibleSibling); }
    }

    /// <summary>
    /// Returns the next Node of this one.
    /// </summary>
    /// <returns>A Node object at the specified position.</returns>
    public Node NextNode
    {
      get { return GetNode(NodeTypeEnum.NextSibling); }
    }

    /// <summary>
    /// Returns the next (visible) Node of this one.
    /// </summary>
    /// <returns>A Node object at the specified position.</returns>
    public Node NextVisibleNode
    {
      get { return GetNode(NodeTypeEnum.NextVisibleSibling); }
    }

    /// <summary>
    /// Gets the first child of this node.
    /// </summary>
    /// <returns>A Node object at the specified position or null reference if none.</returns>
    public Node FirstChild
    {
      get { return GetNode(NodeTypeEnum.FirstChild); }
    }

    /// <summary>
    /// Gets the first visible child of this node.
    /// </summary>
    /// <returns>A Node object at the specified position or null reference if none.</returns>
    public Node FirstVisibleChild
    {
      get { return GetNode(NodeTypeEnum.FirstVisibleChild); }
    }

    /// <summary>
    /// Returns the last child of this node.
    /// </summary>
    /// <returns>A Node object at the specified position or null reference if none.</returns>
    public Node LastChild
    {
      get { return GetNode(NodeTypeEnum.LastChild); }
    }

    /// <summary>
    /// Returns the first sibling of this node.
    /// </summary>
    /// <returns>A Node object at the specified position.</returns>
    public Node FirstSibling
    {
      get { return GetNode(NodeTypeEnum.FirstSibling); }
    }

    /// <summary>
    /// Returns the last sibling of this node.
    /// </summary>
    /// <returns>A Node object at the specified position or null reference if none.</returns>
    public Node LastSibling
    {
      get { return GetNode(NodeTypeEnum.LastSibling); }
    }

    /// <summary>
    /// Returns the position of this node within the child nodes collection of its parent node. -1 if currently there is no parent.
    /// </summary>
    public int Index
    {
      get
      {
        Node[] nodes = Parent != null ? Parent.Nodes : Row.Grid.Nodes;
        for (int i = 0; i < nodes.Length; i++)
        {
          // Rows are compared by reference because each lookup returns a fresh Node wrapper.
          if ((object)nodes[i].Row == (object)Row)
          {
            return i;
          }
        }
        return -1;
      }
    }

    /// <summary>
    /// Returns all children nodes of this node.
    /// </summary>
    public Node[] Nodes
    {
      get { return GetChildNodes(Row.SafeIndex); }
    }

    internal Node[] GetChildNodes(int index)
    {
      ArrayList list = new ArrayList();
      Node nd = FindNode(NodeTypeEnum.FirstChild, index);
      if (nd != null)
      {
        list.Add(nd);
        // Each search starts from the previous sibling's virtual index, not from this node.
        nd = nd.FindNode(NodeTypeEnum.NextSibling, nd.Row.GetVirtualIndex(true));
        for (; nd != null; nd = nd.FindNode(NodeTypeEnum.NextSibling, nd.Row.GetVirtualIndex(true)))
        {
          list.Add(nd);
        }
      }
      return (Node[])list.ToArray(typeof(Node));
    }

    /// <summary>
    /// Returns a value indicating whether this node has visible child nodes.
    /// Since the FlexGrid can store invisible rows, a node can have children nodes,
    /// but all of them can be invisible.
    /// </summary>
    public bool HasVisibleChildren
    {
      get
      {
        RowCollection rows = _row.Grid.Rows;
        CellRange rg = GetCellRange();
        for (int r = rg.r1; r <= rg.r2; r++)
        {
          // Every row in the range other than this node's own row counts, including non-node rows.
          if (_row.Index != r && rows[r].Visible)
          {
            return true;
          }
        }
        return false;
      }
    }

    // Add, remove and move tree nodes.

    /// <summary>
    /// Adds a Node object to the specified position relative to this one.
    /// </summary>
    /// <param name="position">Position of the new node relative to this one.</param>
    /// <param name="data">
    /// The string that holds the data to be placed in the node's cell
    /// at the grid's tree column.
    /// </param>
    /// <param name="key">Object to associate with this node.</param>
    /// <param name="img">Image to be placed in the node's cell at the grid's tree column.</param>
    /// <param name="collapsed">Indicates if added node will be collapsed.</param>
    /// <returns>Returns a Node object.</returns>
    public Node AddNode(
      NodeTypeEnum position,
      object data,
      object key,
      Image img,
      bool collapsed = false)
    {
      // A new node cannot become an ancestor of an existing one.
      if (position == NodeTypeEnum.Root || position == NodeTypeEnum.Parent)
      {
        throw new ArgumentException(RuntimeStrings.Errors.CannotAddParentNode);
      }

      GridModel view = _row._collection.Model;
      // Child positions add one level; sibling positions keep this node's level.
      int lv = Row._lev;
      if (
        position == NodeTypeEnum.LastChild ||
        position == NodeTypeEnum.FirstChild ||
        position == NodeTypeEnum.FirstVisibleChild)
      {
        lv++;
      }

      // start looking for an insertion position...
      bool retry = false;
      // For LastChild this reads _children directly instead of scanning rows.
      int irow = FindRelativeIndex(position);
      switch (position)
      {
        case NodeTypeEnum.FirstChild:
        case NodeTypeEnum.FirstVisibleChild:
          // if there are no children, use last sibling position
          if (irow < 0)
          {
            retry = true;
          }
          break;
        case NodeTypeEnum.LastChild:
          // get the last child
          retry = true;
          break;
        case NodeTypeEnum.LastSibling:
        case NodeTypeEnum.LastVisibleSibling:
          // always start with last sibling position
          retry = true;
          break;
        case NodeTypeEnum.PreviousSibling:
        case NodeTypeEnum.PreviousVisibleSibling:
          if (irow >= 0)
          {
            retry = true;
          }
          break;
        case NodeTypeEnum.NextSibling:
        case NodeTypeEnum.NextVisibleSibling:
          // if no next sibling found, use last sibling position
          if (irow < 0)
          {
            retry = true;
          }
          break;
      }

      // if cannot find visible sibling, give up
      if (position >= NodeTypeEnum.FirstVisibleSibling && position <= NodeTypeEnum.PreviousVisibleSibling && irow < 0)
      {
        throw new ArgumentException(RuntimeStrings.Errors.CannotFindVisibleNode);
      }

      if (irow < 0)
      {
        // Falls back to this node's own row when no relative row was found.
        irow = _row.GetVirtualIndex(true);
      }

      if (irow < 0)
      {
        throw new ArgumentException(RuntimeStrings.Errors.CannotFindNewNodeLocation);
      }

      // find out where to insert the new row.
      if (retry)
      {
        // got to family relationship that is not specified
        // by the NodeTypeEnum, we must look for it.
        if (position == NodeTypeEnum.LastChild)
        {
          // last child: insert after the last of this parent's children
          Row row = view._rows[irow];
          if (row._children.Count == 0)
          {
            irow++; // there are no children, insert child after this row
          }
          else
          {
            // Descends to the deepest last descendant, so the new row goes after the whole
            // subtree.
            while (row._children.Count > 0)
            {
              // move to last child:
              row = row._children.Last();
              irow = row.GetVirtualIndex(false) + 1; // insert after this row
            }
          }
        }
        else
        {
          // last sibling: insert after the last sibling
          // (last among the siblings we saw)
          System.Drawing.Point r = ComputeSubtreeRange(view, irow);
          // For example, a sibling at row 5 whose subtree ends at row 9 gives an insertion row of
          // 10.
          irow = r.Y > -1 ? r.Y + 1 : irow + 1;
        }
      }

      // insert new row at calculated position
      RowFlags state = RowFlags.AutoHeight;
      if (collapsed)
      {
        state |= RowFlags.Collapsed;
      }
      // InsertNewRow may adjust irow, and that adjusted value is used below.
      Row child = view._rows.InsertNewRow(ref irow, false, state, lv);
      if (child.GetVirtualIndex() == 0)
      {
        child.SetVirtualIndex(irow);
      }

      // update tree data structure
      switch (position)
      {
        case NodeTypeEnum.LastChild:
          // This must happen after the insert so the child's row position is already fixed.
          this.Row.AddChild(child);
          break;
        case NodeTypeEnum.FirstChild:
        case NodeTypeEnum.FirstVisibleChild:
          this.Row.InsertNodeAt(child, 0);
          break;
        case NodeTypeEnum.FirstSibling:
        case NodeTypeEnum.LastSibling:
        case NodeTypeEnum.NextSibling:
        case NodeTypeEnum.PreviousSibling:
        case NodeTypeEnum.FirstVisibleSibling:
        case NodeTypeEnum.LastVisibleSibling:
        case NodeTypeEnum.NextVisibleSibling:
        case NodeTypeEnum.PreviousVisibleSibling:
          Row parent = this.Row._parent;
          if (parent != null)
          {
            parent.AddChild(child);
            // ResetNodesState is skipped while updates are suppressed.
            if (view.SuppressUpdate == 0)
            {
              parent.ResetNodesState();
            }
          }

          break;
      }

      Node node = child.Node;

      // set node data
      view.SetData(irow, view._tree.Column, data);

      // apply new image (if specified)
      //
      if (img != null)
      {
        node.Image = img;
      }

      // apply new key (if specified)
      //
      if (key != null)
      {
        node.Key = key;
      }

      return node;
    }

    /// <summary>
    /// Adds a Node object to the specified position relative to this one.
    /// </summary>
    /// <param name="position">Position of the new node relative to this one.</param>
    /// <param name="data">
    /// The string that holds the data to be placed in the node's cell
    /// on the grid's outline column.
    /// </param>
    /// <param name="collapsed">Indicates if added node will be collapsed.</param>
    /// <returns>Returns a Node object.</returns>
    public Node AddNode(NodeTypeEnum position, object data, bool collapsed = false)
    {
      return AddNode(position, data, null, null, collapsed);
    }

    /// <summary>
    /// Removes a Node object from its parent node.
    /// </summary>
    public void RemoveNode()
    {
      CellRange rg = GetCellRange();
      int indexRow = rg.TopRow;
      // The row count covers the node and all its descendants.
      int cntRow = rg.BottomRow - rg.TopRow + 1;

      GridModel view = _row._collection.Model;
      try
      {
        // Removing at the same index repeatedly deletes the contiguous block, and the counter is
        // restored even if a removal throws.
        view.SuppressUpdate++;
        for (int i = 0; i < cntRow; i++)
        {
          view._rows.RemoveAt(indexRow, false);
        }

        this.Row.DetachNode();
      }
      finally
      {
        view.SuppressUpdate--;
      }
    }

    /// <summary>
    /// Moves the node to a new position relative to its current position.
    /// </summary>
    /// <param name="moveTo">New position.</param>
    /// <param name="targetNode">Node which will be used for "ChildOf" operation.</param>
    /// <returns>True if the node has been moved.</returns>
    public bool Move(NodeMoveEnum moveTo, Node targetNode)
    {
      RowCollection rows = _row._collection.Model._rows;
      System.Drawing.Point rg;
      int destinationIndex, rowsCount;

      switch (moveTo)
      {
        case NodeMoveEnum.In:
          // increment children's level:
          // find out where our parent is
          destinationIndex = FindRelativeIndex(NodeTypeEnum.PreviousSibling);
          // A node can only move in when a sibling above exists to become its parent.
          if (destinationIndex < 0)
          {
            return false;    // no siblings above: cannot move!
          }
          // update children levels
          rg = this.GetSubtreeRange(true);
          // The descendants go one level deeper first; the Level setter then relinks this node.
          for (destinationIndex = rg.X; destinationIndex <= rg.Y && rg.Y > -1; destinationIndex++)
          {
            if (rows[destinationIndex].IsNode)
            {
              rows[destinationIndex]._lev++;
            }
          }
          Level++;
          break;

        case NodeMoveEnum.Out:
          // decrement children's level
          destinationIndex = FindRelativeIndex(NodeTypeEnum.Parent);
          // A node can only move out when it has a parent.
          if (destinationIndex < 0)
          {
            return false;    // no parent: cannot move!
          }
          // update children levels
          rg = this.GetSubtreeRange(true);
          for (destinationIndex = rg.X; destinationIndex <= rg.Y && rg.Y > -1; destinationIndex++)
          {
            if (rows[destinationIndex].IsNode)
            {
              rows[destinationIndex]._lev--;
            }
          }
          Level--;
          break;

        case NodeMoveEnum.Up:
          // find out where to put this node
        case NodeMoveEnum.First:
          destinationIndex = moveTo == NodeMoveEnum.Up
            ? FindRelativeIndex(NodeTypeEnum.PreviousSibling)
            : FindRelativeIndex(NodeTypeEnum.FirstSibling);
          if (destinationIndex < 0)
          {
            return false;    // no sibling: cannot move!
          }
          // move rows
          rg = this.GetSubtreeRange(true);
          // The move range starts at the node row and runs to its last descendant.
          rg.X = this.Row.SafeIndex;
          if (rg.Y < 0)
          {
            rg.Y = rg.X; // no children
          }

          rowsCount = rg.Y - rg.X + 1;
          // The block is moved as one unit so the subtree stays contiguous.
          rows.MoveRange(rg.X, rowsCount, destinationIndex);
          if((this.Row.Grid as ScrollableControl)._suspendLayoutCount == 0)
            this.Row._parent?.ResetNodesState();
          break;

        case NodeMoveEnum.Down:
        // find out where to put this node
        case NodeMoveEnum.Last:
          destinationIndex = moveTo == NodeMoveEnum.Down
          ? FindRelativeIndex(NodeTypeEnum.NextSibling)
          : FindRelativeIndex(NodeTypeEnum.LastSibling);
          if (destinationIndex < 0)
          {
            return false;    // no sibling: cannot move!
          }
          rg = rows[destinationIndex].Node.GetChildRange();
          // The block lands below the target sibling's whole subtree, not directly under its row.
          destinationIndex = rg.Y < 0
            ? destinationIndex + 1
            : rg.Y + 1;

          // move rows
          rg = this.GetSubtreeRange(true);
          rg.X = this.Row.SafeIndex;
          if (rg.Y < 0)
          {
            rg.Y = rg.X; // no children
          }

          rowsCount = rg.Y - rg.X + 1;
          // The destination is shifted up by the block size because the block is removed from
          // above first; for example, with 3 rows and a target of 10 the destination becomes 7.
          destinationIndex -= rowsCount;
          rows.MoveRange(rg.X, rowsCount, destinationIndex);
          if((this.Row.Grid as ScrollableControl)._suspendLayoutCount == 0)
            this.Row._parent?.ResetNodesState();
          break;

        case NodeMoveEnum.ChildOf:
          if (targetNode == null)
          {
            throw new ArgumentException(RuntimeStrings.Errors.NeedTargetNodeForMove);
          }
          if (targetNode._row == _row)
          {
            return false;
          }
          if (targetNode == GetNode(NodeTypeEnum.Parent))
          {
            return false;
          }
          CellRange rgCell = GetCellRange();
          // A node cannot become a child of one of its own descendants.
          if (rgCell.ContainsRow(targetNode.Row.Index))
          {
            return false;
          }

          rg = GetSubtreeRange(true); // this node's children range
          rg.X = this.Row.SafeIndex;
          if (rg.Y < 0)
          {
            rg.Y = rg.X;
          }

          destinationIndex = targetNode._row.SafeIndex + 1;
          // Dropping the block just after the target inside itself is refused.
          if (destinationIndex > rg.X && destinationIndex <= rg.Y)
          {
            return false;
          }

          this.Row.MoveNodeTo(targetNode.Row);
          if((this.Row.Grid as ScrollableControl)._suspendLayoutCount == 0)
            targetNode.Row.ResetNodesState();
          // update levels and collapsed state
          short levelDiff = (short)(targetNode.Level + 1 - this.Level);
          // The moved rows are hidden when the target is collapsed or itself invisible.
          bool targetCollapsed = targetNode.Collapsed || !targetNode.Row.IsVisible;
          for (int r = rg.X; r <= rg.Y; r++)
          {
            if (rows[r].IsNode)
            {
              rows[r]._lev += levelDiff;
            }
            rows[r].SetNodeState(RowFlags.Hidden, targetCollapsed);
          }

          // ready to move row and children
          rowsCount = rg.Y - rg.X + 1;
          // When moving downward, the index is compensated for the rows taken out ahead of it.
          if (rg.X < destinationIndex)
          {
            destinationIndex -= rowsCount;
          }
          rows.MoveRange(rg.X, rowsCount, destinationIndex);
          break;
      }

      return true;
    }

    /// <summary>Moves the node to a new position relative to its current position.</summary>
    /// <param name="moveTo">New position.</param>
    /// <returns>True if the node has been moved.</returns>
    public bool Move(NodeMoveEnum moveTo)
    {
      return Move(moveTo, null);
    }

    // Miscellaneous.

    /// <summary>Expands the branch containing the row, and scrolls if needed.</summary>
    public void EnsureVisible()
    {
      // must go up the tree, since intermediate nodes could be collapsed

      // make sure this row is visible:
      _row.Visible = true;
      // Every collapsed ancestor is expanded, since a collapsed ancestor at any level would keep
      // this row hidden.
      for (Node node = GetNode(NodeTypeEnum.Parent); node != null; node = node.GetNode(NodeTypeEnum.Parent))
      {
        if (node.Collapsed)
        {
          node.Collapsed = false;
        }
      }

      GridModel view = _row._collection.Model;
      int r = _row.SafeIndex;
      int col = view._tree.Column;
      view.ChangeNotification(GridChangedTypeEnum.EnsureVisible, r, col);
    }

    /// <summary>
    /// Selects the row containing the current node and ensures that it is visible.
    /// </summary>
    public void Select()
    {
      // Scrolling into view happens before selection is requested.
      EnsureVisible();

      GridModel view = _row._collection.Model;
      int r = _row.SafeIndex;
      int col = view._tree.Column;
      view.ChangeNotification(GridChangedTypeEnum.Select, r, col);
    }

    /// <summary>
    /// Sorts the child nodes of this node by the specified range of columns.
    /// </summary>
    /// <param name="order">Specifies how the nodes are to be sorted, whether the order is reverted or you want a case-insensitive sorting.</param>
    /// <param name="col1">Index of the first column whose data will be used for sorting.</param>
    /// <param name="col2">Index of the last column whose data will be used for sorting.</param>
    public void Sort(SortFlags order, int col1, int col2)
    {
      Node node = GetNode(NodeTypeEnum.FirstChild);
      if (node == null)
      {
        return;    // no children: nothing to sort
      }
      SortSiblingsByColumns(node, order, col1, col2);
    }

    /// <summary>
    /// Sorts the child nodes of this node by the tree column.
    /// </summary>
    /// <param name="order">Specifies how the nodes are to be sorted, whether the order is reverted or you want a case-insensitive sorting.</param>
    public void Sort(SortFlags order)
    {
      int col = _row._collection.Model._tree.Column;
      Sort(order, col, col);
    }

    /// <summary>
    /// Sorts the nodes below this one using the IComparer specified.
    /// Only the rows at the same level as this are sorted.
    /// </summary>
    /// <param name="comparer">An IComparer object to use for comparison.</param>
    public void Sort(IComparer comparer)
    {
      Node node = GetNode(NodeTypeEnum.FirstChild);
      if (node == null)
      {
        return;    // no children: nothing to sort
      }
      SortSiblingsWith(node, comparer);
    }

    internal int GetTreeColumn()
    {
      GridModel view = _row._collection.Model;
      int c = view._tree.Column;
      // The tree column is checked against the column count before any access.
      if (c < 0 || c >= view._cols.Count)
      {
        throw new ArgumentException(RuntimeStrings.Errors.InvalidTreeColumnIndex);
      }
      return c;
    }

    /// <summary>
    /// Return the range of rows corresponding to node[nodeindex]'s children.
    /// </summary>
    internal System.Drawing.Point GetChildRange()
    {
      return ComputeSubtreeRange(_row._collection.Model, _row.SafeIndex);
    }

    /// <summary>
    /// Return the range of rows corresponding to node[nodeindex]'s children,
    /// in ascending order.
    /// </summary>
    internal System.Drawing.Point GetSubtreeRange(bool forwardOrder)
    {
      System.Drawing.Point p = GetChildRange();

      // adjust if reverse direction
      if (p.X > p.Y && p.Y > -1)
      {
        int tmp = p.X;
        p.X = p.Y;
        p.Y = tmp;
      }

      // done
      return p;
    }

    /// <summary>Returns the children node range.</summary>
    /// <param name="view">GridModel to use for calculations.</param>
    /// <param name="index">Index of the parent node row.</param>
    internal static System.Drawing.Point ComputeSubtreeRange(GridModel view, int index)
    {
      System.Drawing.Point p = new System.Drawing.Point(-1, -1);    // new empty cell range

      RowCollection rows = view._rows;

      // make sure parent node index is an actual node
      if (!rows[index].IsNode)
      {
        return p;  // return empty range
      }

      // This branch tests _direction for the storage order, like the other methods.
      if (view._direction == 0)
      {
        // forward order: parent node comes first

        // parent is last? return empty range
        if (index >= rows.Count - 1)
        {
          return p;
        }

        // get level and check for children existence
        int level = rows[index]._lev;
        // The next row being a node at the same or a shallower level means there are no children.
        if (rows[index + 1].IsNode && rows[index + 1]._lev <= level)
        {
          return p;
        }

        // parent has children: scan forward till we find first sibling
        p.X = p.Y = index + 1;
        for (int r = p.X; r < rows.Count; r++)
        {
          // Non-node rows inside a branch belong to it and extend the range.
          if (rows[r].IsNode && rows[r]._lev <= level)
          {
            return p;  // found a sibling or below: stop looking
          }
          p.Y = r;
        }
      }
      else
      {
        // reverse order: last child comes first

        // parent is fixed row? return empty range
        if (index <= rows.Fixed)
        {
          return p;
        }

        // get level and check for children existence
        int level = rows[index]._lev;
        if (rows[index - 1].IsNode && rows[index - 1]._lev <= level)
        {
          return p;
        }

        // parent is last child: set the range and scan backwards
        // till we find first sibling
        p.X = p.Y = index - 1;
        for (int r = p.X; r >= rows.Fixed; r--)
        {
          if (rows[r].IsNode && rows[r]._lev <= level)
          {
            return p;  // found a sibling or below: stop looking
          }
          p.X = r;
        }
      }
      return p;
    }

    /// <summary>
    /// Locates the row that holds this node's parent (or root).
    /// </summary>
    /// <param name="forwardOrder">Boolean flag indicating search method.</param>
    /// <returns>The position of the node, in rows.</returns>
    internal int FindParentIndex(bool forwardOrder)
    {
      return FindParentIndexFrom(forwardOrder, _row.SafeIndex);
    }
    internal int FindParentIndexFrom(bool forwardOrder, int index)
    {
      GridModel view = _row._collection.Model;
      RowCollection rows = view._rows;
      int level = _row._lev;
      if (view._direction == 0)
      {
        // forward order: find closest parent row above us
        for (int r = index - 1; r >= 0; r--)
        {
          if (!rows[r].IsNode)
          {
            continue;  // skip non-nodes
          }
          int nodeLevel = rows[r]._lev;
          if (nodeLevel < level)
          {
            if (!forwardOrder)
            {
              return r;
            }
            else
            {
              // With forwardOrder set, only an ancestor at TreeRootLevel is returned, which is the
              // root rather than the direct parent.
              if (nodeLevel == rows.TreeRootLevel)
              {
                return r;
              }
            }
          }
        }
      }
      else
      {
        // reverse order: find closest parent row below us
        for (int r = index + 1; r < rows.Count; r++)
        {
          if (!rows[r].IsNode)
          {
            continue;  // skip non-nodes
          }
          int nodeLevel = rows[r]._lev;
          if (nodeLevel < level)
          {
            if (!forwardOrder)
            {
              return r;
            }
            else
            {
              if (nodeLevel == rows.TreeRootLevel)
              {
                return r;
              }
            }
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Returns the node number of the child of this row.
    /// </summary>
    internal int FindChildIndex(int child, bool visible)
    {
      return FindNthChildIndex(child, visible, Row.SafeIndex);
    }
    internal int FindNthChildIndex(int child, bool visible, int index)
    {
      RowCollection rows = _row._collection.Model._rows;
      int lev = _row._lev + 1;

      // get rows in this branch
      System.Drawing.Point range = ComputeSubtreeRange(_row.Model, index);
      if (range.X < 0)
      {
        return -1;
      }

      // locate row
      for (int r = range.X; r <= range.Y; r++)
      {
        // Rows with a level at or below lev are counted, not only exact children.
        if (rows[r].IsNode && rows[r]._lev <= lev)
        {
          if (!visible || rows[r].IsVisible)
          {
            if (child == 0)
            {
              return r;
            }
            child--;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Returns the row index of the sibling of the given type, relative to
    /// the current row position.
    /// </summary>
    /// <param name="type">Type of sibling being requested.</param>
    /// <param name="visible">Set to true to navigate only visible nodes.</param>
    /// <returns>Index of row holding sibling of given type, or -1 if not found.</returns>
    internal int FindSiblingIndex(NodeTypeEnum type, bool visible)
    {
      return FindSiblingIndexFrom(type, visible, Row.SafeIndex);
    }
    internal int FindSiblingIndexFrom(NodeTypeEnum type, bool visible, int index)
    {
      RowCollection rows = _row._collection.Model._rows;
      int lev = _row._lev;
      int r = index;
      int found = -1;
      switch (type)
      {
        case NodeTypeEnum.NextSibling:  // here we look forward
          r++;
          for (; r < rows.Count; r++)
          {
            if (!rows[r].IsNode)
            {
              continue;
            }
            int level = rows[r]._lev;
            if (level > lev)
            {
              continue;
            }
            if (level < lev)
            {
              return -1;  // went up a level: no more siblings this way
            }
            if (!visible || rows[r].IsVisible)
            {
              found = r; break;
            }
          }
          break;

        case NodeTypeEnum.PreviousSibling:  // here we look backward
          r--;
          for (; r >= 0; r--)
          {
            if (!rows[r].IsNode)
            {
              continue;
            }
            int level = rows[r]._lev;
            if (level > lev)
            {
              continue;
            }
            if (level < lev)
            {
              return -1;  // went up a level: no more siblings this way
            }
            if (!visible || rows[r].IsVisible)
            {
              found = r; break;
            }
          }
          break;

        case NodeTypeEnum.FirstSibling:
          for (r--; r >= 0; r--)  // move backwards
          {
            if (!rows[r].IsNode)
            {
              continue;
            }
            int level = rows[r]._lev;
            if (level > lev)
            {
              continue;
            }
            if (level < lev)
            {
              return found;  // went up a level: return what we have
            }
            if (!visible || rows[r].IsVisible)
            {
              found = r;
            }
          }
          break;

        case NodeTypeEnum.LastSibling:
          for (r++; r < rows.Count; r++)
          {
            if (!rows[r].IsNode)
            {
              continue;
            }
            int level = rows[r]._lev;
            if (level > lev)
            {
              continue;
            }
            if (level < lev)
            {
              return found;  // went up a level: return what we have
            }
            if (!visible || rows[r].IsVisible)
            {
              found = r;
            }
          }
          break;
      }

      // if a visible node was specified, make sure we found a visible node
      if (found > -1 & visible && !rows[found].IsVisible)
      {
        found = -1;
      }

      return found;
    }

    internal int FindRelativeIndex(NodeTypeEnum type)
    {
      // LastChild is resolved from _children and ignores the row index.
      if (type == NodeTypeEnum.LastChild)
      {
        return FindIndexByType(type, -1);
      }
      return FindIndexByType(type, Row.SafeIndex);
    }
    internal int FindIndexByType(NodeTypeEnum type, int index)
    {
      switch (type)
      {
        case NodeTypeEnum.Root:
          return FindParentIndexFrom(true, index);
        case NodeTypeEnum.Parent:
          return FindParentIndexFrom(false, index);
        case NodeTypeEnum.FirstChild:
          return FindNthChildIndex(0, false, index);
        case NodeTypeEnum.FirstVisibleChild:
          return FindNthChildIndex(0, true, index);
        case NodeTypeEnum.LastChild:
          return _row._children.Count > 0
            ? _row._children.Last().GetVirtualIndex(false)
            : -1;
        case NodeTypeEnum.FirstSibling:
          return FindSiblingIndexFrom(type, false, index);
        case NodeTypeEnum.LastSibling:
          return FindSiblingIndexFrom(type, false, index);
        case NodeTypeEnum.NextSibling:
          return FindSiblingIndexFrom(type, false, index);
        case NodeTypeEnum.PreviousSibling:
          return FindSiblingIndexFrom(type, false, index);
        case NodeTypeEnum.FirstVisibleSibling:
          return FindSiblingIndexFrom(NodeTypeEnum.FirstSibling, true, index);
        case NodeTypeEnum.LastVisibleSibling:
          return FindSiblingIndexFrom(NodeTypeEnum.LastSibling, true, index);
        case NodeTypeEnum.NextVisibleSibling:
          return FindSiblingIndexFrom(NodeTypeEnum.NextSibling, true, index);
        case NodeTypeEnum.PreviousVisibleSibling:
          return FindSiblingIndexFrom(NodeTypeEnum.PreviousSibling, true, index);
      }

      return -1;
    }
    /// <summary>Sort the node and its siblings.</summary>
    /// <param name="node">Input. Node that start the sorting.</param>
    /// <param name="comparer">Input. IComparer object.</param>
    internal static void SortSiblingsWith(Node node, IComparer comparer)
    {
      GridModel view = node._row._collection.Model;
      // Pending actions are finished before the rows are reordered.
      view.EndActions();
      // The parent's _children list is sorted with the same comparer so it stays in step with the
      // row order.
      node._row._parent?.SortChildren(comparer);

      // setup cellrange for sorting
      CellRange rg = node.GetCellRange();

      // get array of rows to sort (only the parent rows)
      System.Collections.ArrayList toSort = new System.Collections.ArrayList();
      for (; node != null; node = node.GetNode(NodeTypeEnum.NextSibling))
      {
        toSort.Add(node._row);
      }
      Row lastSortedRow = ((Row)toSort[toSort.Count - 1]);
      lastSortedRow.Node.GetCellRange();

      // sort the rows
      toSort.Sort(comparer);

      // prepare rows to swap... first, add rows above
      System.Collections.ArrayList newRows = new System.Collections.ArrayList();
      // Rows above the sorted block are copied unchanged.
      for (int r = 0; r < rg.TopRow; r++)
      {
        var row = view._rows[r];
        newRows.Add(row);
      }

      // then add this rows and children in the right order
      for (int i = 0; i < toSort.Count; i++)
      {
        // get next node parent and his children rows
        node = ((Row)toSort[i]).Node;
        CellRange rn = node.GetCellRange();
        for (int r = rn.TopRow; r <= rn.BottomRow; r++)
        {
          newRows.Add(view._rows[r]);
        }
      }

      // finally add the remaining rows at the bottom
      for (int r = newRows.Count; r < view._rows.Count; r++)
      {
        Row row = view._rows[r];
        newRows.Add(row);
      }

      // swap rows
      ((RowColCollection)view._rows)._items = newRows;
      view._rows.InvalidateLayout();
      view.ChangeNotification(GridChangedTypeEnum.RowMoved);
    }

    /// <summary>
    /// Sort rows and children using comparer strategy from the specified
    /// columns range.
    /// </summary>
    internal static void SortSiblingsByColumns(Node node, SortFlags orderBy, int col1, int col2)
    {
      GridModel view = node._row._collection.Model;
      view.EndActions();

      // This needs col1 <= col2; for example, columns 2..4 give [2, 3, 4].
      List<int> cols = Enumerable.Range(col1, col2 - col1 + 1).ToList();
      var cmp = new ColumnComparer(view, orderBy, cols);
      SortSiblingsWith(node, cmp);
    }
  }
}
