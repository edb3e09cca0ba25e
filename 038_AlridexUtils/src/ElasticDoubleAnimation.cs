using System.Windows;
using System.Windows.Media.Animation;

namespace Alridex.Resource
{
    /// <summary>
    /// The slide of an order item to its place in the list, ending with a small elastic overshoot.
    /// A style's "AnimatedListAnimation" storyboard may hold one; AnimatedList clones it per move.
    /// </summary>
    public class ElasticDoubleAnimation : DoubleAnimation
    {
        public ElasticDoubleAnimation()
        {
            EasingFunction = new ElasticEase { EasingMode = EasingMode.EaseOut, Oscillations = 1, Springiness = 5 };
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ElasticDoubleAnimation();
        }
    }
}
