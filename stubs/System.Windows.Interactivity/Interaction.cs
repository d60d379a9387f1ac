// Replaces System.Windows.Interactivity.Interaction of the System.Windows.Interactivity library,
// which no package registry here serves.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// The attached Interaction.Behaviors collection; XAML fills it with
    /// &lt;i:Interaction.Behaviors&gt;&lt;local:SomeBehavior /&gt;&lt;/i:Interaction.Behaviors&gt;.
    /// </summary>
    public static class Interaction
    {
        /// <summary>
        /// Holds each element's collection. Registered under another name than "Behaviors", so that
        /// XAML always goes through GetBehaviors, which creates the collection.
        /// </summary>
        private static readonly DependencyProperty ShadowBehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            var behaviors = (BehaviorCollection)obj.GetValue(ShadowBehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(ShadowBehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}
