/*
 * A RecyclerView item animator that fades newly added items in and cross-fades the two holders of
 * a change, while removals and moves are reported as finished at once with no animation. Each
 * started animation is recorded per holder in one of three dictionaries. AddAnimation cancels any
 * earlier entry for the same holder before storing the new one, and CancelAnimation clears the
 * view and drops the entry. IsRunning, EndAnimation and EndAnimations all work from these maps.
 * Because every animation is started inside the Animate calls, RunPendingAnimations has nothing to
 * do.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Views.Animations;
using AndroidX.RecyclerView.Widget;
using Animation = Android.Views.Animations.Animation;

namespace mp.Controls
{
    public class FadeInItemAnimator : SimpleItemAnimator
    {
        /// <summary>
        /// Length of each fade in milliseconds. It is read when an animation is created, so
        /// changing it affects only later animations.
        /// </summary>
        public int Duration;

        /// <summary>
        /// Animations started by AnimateAdd and by the incoming side of AnimateChange. AddAnimation
        /// keeps at most one entry per holder.
        /// </summary>
        private Dictionary<RecyclerView.ViewHolder, Animation> _addAnimations;
        /// <summary>
        /// The outgoing side of AnimateChange, keyed by the old holder.
        /// </summary>
        private Dictionary<RecyclerView.ViewHolder, Animation> _changeAnimations;
        private Dictionary<RecyclerView.ViewHolder, Animation> _removeAnimations;

        public FadeInItemAnimator(int duration = 250)
        {
            Duration = duration;
            _addAnimations = new Dictionary<RecyclerView.ViewHolder, Animation>();
            _changeAnimations = new Dictionary<RecyclerView.ViewHolder, Animation>();
            _removeAnimations = new Dictionary<RecyclerView.ViewHolder, Animation>();
        }

        /// <summary>
        /// True while any tracked animation has started but not yet ended. An animation that is
        /// registered but not yet started by its view (HasStarted false) does not count. Neither
        /// does one left in a map after it has ended.
        /// </summary>
        public override bool IsRunning
        {
            get
            {
                foreach (KeyValuePair<RecyclerView.ViewHolder, Animation> anim in _addAnimations)
                {
                    if (anim.Value.HasStarted && !anim.Value.HasEnded)
                        return true;
                }

                foreach (KeyValuePair<RecyclerView.ViewHolder, Animation> anim in _changeAnimations)
                {
                    if (anim.Value.HasStarted && !anim.Value.HasEnded)
                        return true;
                }

                foreach (KeyValuePair<RecyclerView.ViewHolder, Animation> anim in _removeAnimations)
                {
                    if (anim.Value.HasStarted && !anim.Value.HasEnded)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Removals are not animated. The finish is dispatched at once, so the item disappears
        /// immediately, and false requests no RunPendingAnimations pass.
        /// </summary>
        public override bool AnimateRemove(RecyclerView.ViewHolder holder)
        {
            DispatchRemoveFinished(holder);
            return false;
        }

        public override bool AnimateAdd(RecyclerView.ViewHolder holder)
        {
            // Alpha goes from 0 (transparent) to 1 (opaque) over Duration ms. The start and end
            // callbacks report the add's progress to RecyclerView.
            AlphaAnimation animator = new AlphaAnimation(0, 1);
            animator.AnimationStart += delegate { DispatchAddStarting(holder); };
            animator.AnimationEnd += delegate { DispatchAddFinished(holder); };
            animator.Duration = Duration;

            // Registering first cancels any add animation already tracked for this holder.
            AddAnimation(_addAnimations, holder, animator);

            // The view runs the animation itself, so returning false asks RecyclerView for no
            // RunPendingAnimations call.
            holder.ItemView.StartAnimation(animator);

            return false;
        }

        /// <summary>
        /// Moves are not animated either: the item jumps to its new position and the finish is
        /// dispatched at once.
        /// </summary>
        public override bool AnimateMove(RecyclerView.ViewHolder holder, int fromX, int fromY, int toX, int toY) {
            DispatchMoveFinished(holder);
            return false;
        }

        public override bool AnimateChange(RecyclerView.ViewHolder oldHolder, RecyclerView.ViewHolder newHolder, int fromLeft, int fromTop, int toLeft, int toTop)
        {
            // When both holders are the same view there is nothing to cross-fade, so the change is
            // reported finished for the old-item side only.
            if (oldHolder == newHolder)
            {
                DispatchChangeFinished(oldHolder, true);
                return false;
            }

            // By their values, fadeOutAnimator (0 to 1) runs on the new holder and makes it
            // appear, and fadeInAnimator (1 to 0) runs on the old holder and makes it disappear.
            AlphaAnimation fadeOutAnimator = new AlphaAnimation(0, 1);
            AlphaAnimation fadeInAnimator = new AlphaAnimation(1, 0);
            fadeOutAnimator.Duration = Duration;
            fadeInAnimator.Duration = Duration;

            // The old holder is tracked in the change map and the new holder in the add map. Each
            // replaces any animation already recorded for that holder.
            AddAnimation(_changeAnimations, oldHolder, fadeInAnimator);
            AddAnimation(_addAnimations, newHolder, fadeOutAnimator);

            oldHolder.ItemView.StartAnimation(fadeInAnimator);
            newHolder.ItemView.StartAnimation(fadeOutAnimator);

            // The bool passed with each dispatch is true for the old holder and false for the new
            // one, matching RecyclerView's change callbacks.
            fadeInAnimator.AnimationStart += delegate { DispatchChangeStarting(oldHolder, true); };
            fadeOutAnimator.AnimationStart += delegate { DispatchChangeStarting(newHolder, false); };

            // On completion, each side removes its own map entry before reporting, so IsRunning
            // and EndAnimations no longer see it.
            fadeInAnimator.AnimationEnd += delegate {
                CancelAnimation(_changeAnimations, oldHolder);
                DispatchChangeFinished(oldHolder, true);
            };

            fadeOutAnimator.AnimationEnd += delegate {
                CancelAnimation(_addAnimations, newHolder);
                DispatchChangeFinished(newHolder, false);
            };

            return false;
        }

        /// <summary>
        /// Empty because every animation is already started in the Animate methods, which all
        /// return false.
        /// </summary>
        public override void RunPendingAnimations()
        {
        }

        /// <summary>
        /// Cancels whatever is tracked for this one holder in all three maps and clears its view's
        /// animation.
        /// </summary>
        public override void EndAnimation(RecyclerView.ViewHolder item)
        {
            EndRunningAnimation(item);
        }

        /// <summary>
        /// Cancels every tracked animation and clears it from its view. A cancelled cross-fade's end
        /// callback removes its holder, so the change and add maps are walked as copies.
        /// </summary>
        public override void EndAnimations()
        {
            foreach (var item in _removeAnimations)
            {
                item.Value.Cancel();
                item.Key.ItemView.ClearAnimation();
                item.Key.ItemView.Animation = null;
            }

            foreach (var item in new List<KeyValuePair<RecyclerView.ViewHolder, Animation>>(_changeAnimations))
            {
                item.Value.Cancel();
                item.Key.ItemView.ClearAnimation();
                item.Key.ItemView.Animation = null;
            }

            foreach (var item in new List<KeyValuePair<RecyclerView.ViewHolder, Animation>>(_addAnimations))
            {
                item.Value.Cancel();
                item.Key.ItemView.ClearAnimation();
                item.Key.ItemView.Animation = null;
            }

            _removeAnimations.Clear();
            _changeAnimations.Clear();
            _addAnimations.Clear();
        }

        /// <summary>
        /// Returning true lets RecyclerView pass the same holder as both sides of a change.
        /// AnimateChange then reports that change as finished without a cross-fade.
        /// </summary>
        public override bool CanReuseUpdatedViewHolder(RecyclerView.ViewHolder viewHolder)
        {
            return true;
        }

        private void EndRunningAnimation(RecyclerView.ViewHolder holder)
        {
            CancelAnimation(_removeAnimations, holder);
            CancelAnimation(_changeAnimations, holder);
            CancelAnimation(_addAnimations, holder);
        }

        /// <summary>
        /// Cancelling before adding keeps one animation per holder. Without it, Dictionary.Add
        /// would throw on a holder that is already present.
        /// </summary>
        void AddAnimation(Dictionary<RecyclerView.ViewHolder, Animation> animations, RecyclerView.ViewHolder holder, Animation animator) {
            CancelAnimation (animations, holder);
            animations.Add (holder, animator);
        }

        /// <summary>
        /// Clears the view's current animation even when the holder is not in this map, then
        /// cancels and removes the tracked animation. Returns true whenever the key was present.
        /// </summary>
        bool CancelAnimation(Dictionary<RecyclerView.ViewHolder, Animation> animations, RecyclerView.ViewHolder holder)
        {
            holder.ItemView.ClearAnimation();
            holder.ItemView.Animation = null;

            if (animations.ContainsKey(holder)) {
                var animator = animations [holder];
                if (animator != null) {
                    animator.Cancel ();
                    // If an end callback run by Cancel has already removed this entry, Remove
                    // finds nothing and does nothing.
                    animations.Remove (holder);
                }
                return true;
            } else
                return false;
        }
    }
}
