/*
 * Gives each subclass one shared instance, reached through Instance. The first object to run Awake
 * registers itself and, unless m_IsNeedDestroy is set, survives scene loads; later copies destroy
 * their own GameObject. Instance otherwise looks one up in the scene, and OnDestroy clears the
 * slot.
 */
using UnityEngine;

public class TSingleton<T> : MonoBehaviour where T : Object
{
    [SerializeField]
    bool m_IsNeedDestroy = false;
    /// <summary>
    /// Static fields are separate for each T, and this one takes its value from the latest Awake.
    /// </summary>
    private static bool m_IsNeedDestroyRef = false;

    private static T m_Instance;
    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;
                if (!m_IsNeedDestroyRef)
                {
                    DontDestroyOnLoad(m_Instance as GameObject);
                }
            }
            return m_Instance;
        }
    }

    protected virtual void Awake()
    {
        m_IsNeedDestroyRef = m_IsNeedDestroy;
        if (m_Instance == null)
        {
            m_Instance = this as T;

            if (!m_IsNeedDestroyRef)
            {
                DontDestroyOnLoad(this);
            }
        }
        else
        {
            if (this != m_Instance)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
}
