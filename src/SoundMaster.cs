using UnityEngine;

public class SoundMaster : MonoBehaviour
{
  public static SoundMaster I { get; private set; }

  [SerializeField] private BgmData[] m_BgmData = default;
  [SerializeField] private SeData[] m_SeData = default;

  void Awake()
  {
    if(I != null)
    {
      Destroy(this.gameObject);
    }
    else
    {
      I = this;
    }
  }

  public BgmData GetData(BgmType _type)
  {
    // Only an index past the end falls back to entry 0; for example, a type value of 12 with 10
    // entries returns entry 0.
    if((int)_type >= m_BgmData.Length)
    { return m_BgmData[0]; }
    return m_BgmData[(int)_type];
  }
  public SeData GetData(SeType _type)
  {
    if((int)_type >= m_SeData.Length)
    { return m_SeData[0]; }
    return m_SeData[(int)_type];
  }
}
