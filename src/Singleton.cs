/// <summary>
/// 单例的基类
/// </summary>
/// <typeparam name="T">Object</typeparam>
public class Singleton<T> where T : new() {
    private static T instance;
    public static T Instance {
        get {
            // For a reference type default(T) is null, so the first read creates the instance with
            // new T(). Later reads return that same object.
            if (instance == null) {
                T tmp = default(T);
                instance = tmp == null ? new T() : tmp;
            }
            return instance;
        }
    }
}
