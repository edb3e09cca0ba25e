/*
 * Waits for a group of WPF timelines and raises Completed once all of them have finished. Each
 * timeline that is added or replaced into the collection gets its Completed event hooked, and
 * removing a timeline unhooks it.
 */
using System;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Alridex.ORB.View.Column
{
    public class AnimationJoin : ObservableCollection<Timeline>
    {
        /// <summary>
        /// Counts completions. It is never reset or decremented, so a removed timeline's earlier
        /// completion stays counted.
        /// </summary>
        private int timelineCompleted;
        public event EventHandler Completed;

        public AnimationJoin()
        {
            CollectionChanged += new NotifyCollectionChangedEventHandler(AnimationJoin_CollectionChanged);
        }

        void AnimationJoin_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    foreach (object item in e.NewItems)
                    {
                        Timeline timeline = item as Timeline;
                        if (timeline != null)
                        {
                            timeline.Completed += timeline_Completed;
                        }
                    }                    
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        Timeline timeline = item as Timeline;
                        if (timeline != null)
                        {
                            timeline.Completed -= timeline_Completed;
                        }
                    }
                    break;
            }
        }

        private void timeline_Completed(Object sender, EventArgs e)
        {
            timelineCompleted++;
            // Compared with the current Count: with three timelines, Completed fires on the third
            // completion. Adding a timeline after others have finished raises the target.
            if (timelineCompleted == this.Count && Completed != null) Completed(this, EventArgs.Empty);
        }
    }
}
