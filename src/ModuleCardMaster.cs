using UnityEngine;

public class ModuleCardMaster : MonoBehaviour
{
  public static ModuleCardMaster I { get; private set; }

	[SerializeField] private ModuleParam[] m_ModuleParams = default;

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
	public ModuleParam GetModuleParam(int _typeNo)
	{
    // An out-of-range number logs an error and falls back to index 1, so the array needs at least
    // two entries.
    if(_typeNo < 0 || _typeNo >= m_ModuleParams.Length)
    {
      Debug.LogError("存在しないカードなのでデフォルトに設定します:cardNo" + _typeNo);
      _typeNo = 1;
    }
    return m_ModuleParams[_typeNo];
	}
}
