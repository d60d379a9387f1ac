namespace WordApp
{
    /// <summary>
    /// Shortcut for a reference class, usefull if you need a pass by reference simple type
    /// </summary>
    /// <typeparam name="T">The type of the reference</typeparam>
    public class Reference<T>
    {
        public Reference(T t)
        {
            Value = t;
        }

        public T Value { get; set; }
    }
}
