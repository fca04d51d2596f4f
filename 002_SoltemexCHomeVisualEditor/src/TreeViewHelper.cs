/*
 * Keeps tree views that opt in through an attached property in step: selecting an item in one
 * selects the same data object in every other registered view. Searching walks item containers
 * level by level and expands branches to reach deeper items. Where a branch's containers are not
 * generated yet, the work continues in a StatusChanged handler that removes itself after
 * generation finishes. The class also finds the ItemsSource that directly holds an item and
 * expands or collapses every branch. The registered views and the deferred-search counter are
 * static state shared by all calls.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Soltemex.CHomeVisualEditor
{
    public static class TreeViewHelper
    {
        /// <summary>
        /// Static list of opted-in views. A view is removed only when its property is set back to
        /// false, so a registered TreeView stays referenced until then.
        /// </summary>
        private static Collection<TreeView> _synchronizedViews;

        /// <summary>
        /// Counts the searches that wait on container generation. A change across a call shows
        /// that the call left such a search below the branch it searched.
        /// </summary>
        private static int _deferredSearches;

        /// <summary>
        /// An attached bool, false by default. Setting it on a TreeView runs the change handler; on
        /// other elements it has no effect.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty;

        /// <summary>
        /// Both run before any member of the class is first used, so the change handler always
        /// finds the list created.
        /// </summary>
        static TreeViewHelper()
        {
            IsSynchronizedWithCurrentItemProperty = DependencyProperty.RegisterAttached("IsSynchronizedWithCurrentItem", typeof(bool), typeof(TreeViewHelper), new FrameworkPropertyMetadata(false, OnIsSynchronizedWithCurrentItemChanged));
            _synchronizedViews = new Collection<TreeView>();
        }

        public static void SetIsSynchronizedWithCurrentItem(UIElement element, bool value)
        { element.SetValue(IsSynchronizedWithCurrentItemProperty, value); }
        public static bool GetIsSynchronizedWithCurrentItem(UIElement element)
        { return (bool)element.GetValue(IsSynchronizedWithCurrentItemProperty); }

        /// <summary>
        /// A change to true registers the view and its handler; setting the property back to false
        /// removes both.
        /// </summary>
        private static void OnIsSynchronizedWithCurrentItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TreeView treeView = sender as TreeView;
            if (null != treeView && (bool)e.NewValue == true)
            {
                if (!_synchronizedViews.Contains(treeView))
                    _synchronizedViews.Add(treeView);
                // The handler is added to the TreeView itself. Selected is a bubbling routed
                // event, so a selection at any depth of the view reaches it.
                treeView.AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(OnTreeViewItemSelected));
            }
            else if (null != treeView)
            {
                _synchronizedViews.Remove(treeView);
                // Removing with a new delegate works because delegates to the same static method
                // compare equal.
                treeView.RemoveHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(OnTreeViewItemSelected));
            }
        }

        private static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            TreeView sourceView = sender as TreeView;
            // OriginalSource is the TreeViewItem that became selected, and its DataContext is the
            // data object to select elsewhere.
            TreeViewItem item = e.OriginalSource as TreeViewItem;

            if (sourceView == null || null == item)
                return;
            foreach (TreeView treeView in _synchronizedViews)
            {
                // The source view is skipped. The other views look for the same object by
                // reference, because ExpandAndSelectItem compares with == on object.
                if (sourceView != treeView)
                    SelectItem(treeView, item.DataContext);
            }
        }

        /// <summary>
        /// Returns the ItemsSource of the tree or container whose Items directly hold the item,
        /// searching depth-first. Items under branches with no generated containers are not found,
        /// and the result is then null.
        /// </summary>
        public static IEnumerable GetParent(TreeView treeView, object selectedItem)
        {
            if (treeView.Items.Contains(selectedItem))
                return treeView.ItemsSource;

            foreach (object item in treeView.Items)
            {
                // ContainerFromItem gives null for items whose containers are not generated, for
                // example under a collapsed branch; those items are skipped.
                TreeViewItem container = treeView.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (null == container)
                    continue;
                if (container.Items.Contains(selectedItem))
                    return container.ItemsSource;

                IEnumerable parent = GetParent(container, selectedItem);
                if (null != parent)
                    return parent;
            }
            return null;
        }
        /// <summary>
        /// The same depth-first search for every level below the top.
        /// </summary>
        private static IEnumerable GetParent(TreeViewItem container, object selectedItem)
        {
            foreach (object item in container.Items)
            {
                TreeViewItem subContainer = container.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (null == subContainer)
                    continue;
                if (subContainer.Items.Contains(selectedItem))
                    return subContainer.ItemsSource;

                IEnumerable parent = GetParent(subContainer, selectedItem);
                if (null != parent)
                    return parent;
            }
            return null;
        }

        public static void Toggle(TreeView treeView, bool isExpanded)
        { ExpandSubContainers(treeView, isExpanded); }

        /// <summary>
        /// Sets IsExpanded on every branch with children, level by level. Leaves are skipped.
        /// </summary>
        private static void ExpandSubContainers(ItemsControl parentContainer, bool isExpanded)
        {
            foreach (object item in parentContainer.Items)
            {
                TreeViewItem currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if (null != currentContainer && currentContainer.Items.Count > 0)
                {
                    // Expand current container
                    currentContainer.IsExpanded = isExpanded;
                    // A branch that has just been expanded may not have its child containers yet.
                    // The handler waits for ContainersGenerated, then recurses and unsubscribes
                    // itself so it runs once.
                    if (currentContainer.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                    {
                        // Generate items's containers
                        EventHandler handler = null;
                        // The handler is declared as null first so that the lambda can refer to
                        // itself when it unsubscribes.
                        handler = (s, e) =>
                        {
                            if (currentContainer.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                            {
                                // Expand sub containers
                                ExpandSubContainers(currentContainer, isExpanded);
                                currentContainer.ItemContainerGenerator.StatusChanged -= handler;
                            }
                        };
                        currentContainer.ItemContainerGenerator.StatusChanged += handler;
                    }
                    else
                    {
                        // expand sub containers
                        ExpandSubContainers(currentContainer, isExpanded);
                    }
                }
            }
        }

        public static void SelectItem(TreeView treeView, object item)
        { ExpandAndSelectItem(treeView, item); }

        /// <summary>
        /// Returns true only when the item was selected during this call. A search deferred to a
        /// StatusChanged handler makes this call return false, even if it selects the item later.
        /// The first pass checks this level's own items, so a direct match wins before any branch
        /// is opened; the second pass descends depth-first.
        /// </summary>
        private static bool ExpandAndSelectItem(ItemsControl parentContainer, object itemToSelect)
        {
            foreach (object item in parentContainer.Items)
            {
                TreeViewItem container = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                // A match also needs a generated container; without one, the item cannot be
                // selected at this level.
                if (item == itemToSelect && null != container)
                {
                    // Select item
                    container.IsSelected = true;
                    // BringIntoView scrolls the selected container into the visible area of the
                    // tree.
                    container.BringIntoView();
                    return true;
                }
            }

            foreach (object item in parentContainer.Items)
            {
                TreeViewItem currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if (null != currentContainer && currentContainer.Items.Count > 0)
                {
                    // The previous expansion state is kept so a branch opened only for searching
                    // can be restored if the item is not under it. A branch with a search still
                    // waiting below it stays open, since a collapsed branch generates no containers.
                    bool isCurrentExpanded = currentContainer.IsExpanded;
                    // Expanding the branch starts the generation of its child containers when they
                    // do not exist yet.
                    currentContainer.IsExpanded = true;
                    if (currentContainer.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                    {
                        // Generate items's containers
                        EventHandler handler = null;
                        handler = (s, e) =>
                        {
                            if (currentContainer.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                            {
                                // Try expand and select sub items
                                int deferredSearches = _deferredSearches;
                                // The snapshot is taken before the nested search. When that search
                                // schedules a deferred search, the counter grows and the branch
                                // stays open for it.
                                if (!ExpandAndSelectItem(currentContainer, itemToSelect) && deferredSearches == _deferredSearches)
                                    currentContainer.IsExpanded = isCurrentExpanded;
                                currentContainer.ItemContainerGenerator.StatusChanged -= handler;
                            }
                        };
                        // The counter is only ever increased, so any deferral made during a nested
                        // call changes it. The loop then goes on to later siblings, because the
                        // deferred result is not known yet. Example: A is ungenerated and B is
                        // generated, and the item is under A. A schedules a search and the counter
                        // goes from 0 to 1. B's search fails with the counter still 1, so B is
                        // collapsed again. Later A's handler finds and selects the item, and A
                        // stays expanded.
                        _deferredSearches++;
                        currentContainer.ItemContainerGenerator.StatusChanged += handler;
                    }
                    else
                    {
                        // Try expand and select sub items
                        int deferredSearches = _deferredSearches;
                        // A synchronous success returns at once, so later siblings are not
                        // searched. On failure the branch's earlier state is restored, unless a
                        // deferred search was scheduled below it.
                        if (!ExpandAndSelectItem(currentContainer, itemToSelect))
                        {
                            if (deferredSearches == _deferredSearches)
                                currentContainer.IsExpanded = isCurrentExpanded;
                        }
                        else
                            return true;
                    }
                }
            }
            // False means nothing was selected during this call; a deferred search may still
            // select the item later.
            return false;
        }
    }

}
