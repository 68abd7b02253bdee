namespace Common.Base
{
    /// <summary>
    /// A plain class with one instance, made on the first GetInstance().
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T sInstance;

        public static T GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new T();
            }
            return sInstance;
        }

        public virtual void OnUninitSingleton()
        {
        }
    }
}
