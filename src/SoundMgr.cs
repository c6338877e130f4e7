/*
 * Owns the game's audio sources as a single instance, built under child objects in Awake: one
 * source per SE type, one per BGM type, and one shared ambience source. User volumes are 0–100
 * integers loaded from PlayerPrefs at setup and written back only by SaveSoundSetting. Each play
 * call multiplies its own 0–1 volume by the user value over 100. BGM changes cross-fade between
 * sources with DOTween on unscaled time, and m_CurrentBgm records which track is current.
 * FadeVolOffBgmAndEnv caches volumes that FadeRePlayBgmAndEnv restores, so the two run as a pair
 * with the fade-off first. When enabled, Update turns the current BGM's spectrum into a clamped
 * low-frequency level for visuals.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SoundMgr : MonoBehaviour
{
    /// <summary>
    /// User volumes run 0–100; SetUpSound replaces these starting values from PlayerPrefs, where a
    /// missing SE key gives 100, not 50.
    /// </summary>
    public int m_BgmUserVol = 100;
    public int m_SeUserVol = 50;
    public int m_EnvUserVol = 50;
    /// <summary>
    /// Track and ambience volume before the user factor, 0–1; m_CurrentBgmVol is the target that
    /// the fade-off and restore pair works from.
    /// </summary>
    private float m_CurrentBgmVol = 1;
    private float m_CurrentEnvVol = 1;
    private string m_bgmVolKey = "UserBgmVolKey";
    private string m_SeVolKey = "UserSeVolKey";
    private string m_EnvVolKey = "UserEnvVolKey";
    /// <summary>
    /// Indexed by casting a SeType or BgmType value to int, so each list must hold one source per
    /// enum member, in enum order.
    /// </summary>
    private List<AudioSource> m_SeSrcList = new List<AudioSource>();
    private List<AudioSource> m_BgmSrcList = new List<AudioSource>();
    /// <summary>環境音用ソース</summary>
    private AudioSource m_EnvSrc;
    [SerializeField]
    private BgmClipData[] m_BgmClipArray;
    /// <summary>
    /// Starts at the first BgmType value, so the first PlayBgm of that type takes the same-track
    /// branch.
    /// </summary>
    private BgmType m_CurrentBgm;
    private EnvSoundType m_CurrentEnv;
    /// <summary>
    /// Filled by FadeVolOffBgmAndEnv and read by FadeRePlayBgmAndEnv.
    /// </summary>
    private float m_CacheBgmVol;
    private float m_CacheEnvVol;
	[SerializeField]
	private bool m_IsVisualize;
	/// <summary>
	/// Weight of the newest low-band sample against the previous one; 1 means no smoothing.
	/// </summary>
	[RangeAttribute(0.0f, 1.0f)]
    public float t = 1.0f;
	[SerializeField]
	private FFTWindow m_Window = FFTWindow.Blackman;
	/// <summary>
	/// Spectrum buffer; GetSpectrumData needs a power-of-two length.
	/// </summary>
	private float[] _spectrum = new float[512];
	private float _lastLow;
	private float m_LowHitAddSize = 1;
	[SerializeField]
	private float m_TimeSetVisualize;
	private float m_VisuTimer;

    public static SoundMgr I { get; private set; }

    private void Awake () {

		// A later instance removes only this component, not its GameObject, and the first instance
		// stays in place.
		if( I != null) {
            // 重複衝突回避
            Destroy( this);
            return;
        }
        I = this;

        SetUpSound();
    }

	void Update () {
		if( m_IsVisualize == false)
			return;

		// Unscaled time, so sampling keeps running when the time scale is zero.
		m_VisuTimer += Time.unscaledDeltaTime;
		if( m_VisuTimer > m_TimeSetVisualize){
			m_VisuTimer = 0;
			I.CurrentBgmSource.GetSpectrumData( _spectrum, 0, m_Window);
			float _low = 0;
			// Sums bins 1 and 2, skipping bin 0, as the low-band level.
			for (int i = 1; i < 3; i++) {
				_low += _spectrum[ i];
			}
			// Example: t = 0.5, last 0.2 and a new sum of 0.4 give 0.3; with the BGM at volume 0.5
			// the scale of 2 gives 0.6, and any result above 1 is clamped to 1.
			_low = _lastLow * (1-t) + _low * t;
			// Dividing by the volume keeps the level independent of fades; a silent source gives 0
			// instead of dividing by zero.
			if( CurrentBgmSource.volume > 0){
				float _scale = 1 / CurrentBgmSource.volume;
				m_LowHitAddSize = _low * _scale;
			}else{
				m_LowHitAddSize = 0;
			}
			if( m_LowHitAddSize > 1)
				m_LowHitAddSize = 1;
			_lastLow = _low;
		}
	}

    /// <summary>
    /// サウンドセットアップ
    /// </summary>
    private void SetUpSound(){

        // Defaults apply when a key has never been saved: BGM 100, SE 100, ambience 50.
        m_BgmUserVol = PlayerPrefs.GetInt( m_bgmVolKey, 100);
        m_SeUserVol = PlayerPrefs.GetInt(m_SeVolKey, 100);
        m_EnvUserVol = PlayerPrefs.GetInt(m_EnvVolKey, 50);

        m_SeSrcList.Clear();
        m_EnvSrc = null;

        // SEのセットアップ
        string _tmpPath = ResourcePath.GetPath( ResourcePath.RESOURCE_TYPE.SeClip);
        GameObject _seParentObj = new GameObject();
        _seParentObj.transform.SetParent( transform, false);
        _seParentObj.name = "SeSource";
        int _seTypeNum = System.Enum.GetValues(typeof(SeType)).Length;
        for( int i=0; i < _seTypeNum; i++){
            // Each SE clip is loaded from a path ending in its type name, one source per member,
            // all on one child object.
            string _path = _tmpPath + (SeType)i;
            AudioClip _clip = LoadResource.LoadAt<AudioClip>( _path);
            AudioSource _src = _seParentObj.AddComponent<AudioSource>();
            _src.playOnAwake = false;
            _src.clip = _clip;
            m_SeSrcList.Add( _src);
        }

        // BGMのセットアップ
        GameObject _bgmParentObj = new GameObject();
        _bgmParentObj.transform.SetParent( transform, false);
        _bgmParentObj.name = "BgmSource";
        int _bgmTypeNum = System.Enum.GetValues(typeof(BgmType)).Length;
        for( int i=0; i < _bgmTypeNum; i++){
            AudioClip _clip = m_BgmClipArray[i].Clip;
            AudioSource _src = _bgmParentObj.AddComponent<AudioSource>();
            _src.playOnAwake = false;
            _src.clip = _clip;
            // BGM sources start silent because PlayBgm fades the chosen one up from whatever
            // volume it has.
            _src.volume = 0;
            m_BgmSrcList.Add( _src);
        }
        // Drops the serialized clip references; each source keeps its own clip.
        m_BgmClipArray = null;

        // 環境音のセットアップ
        GameObject _envParentObj = new GameObject();
        _envParentObj.transform.SetParent( transform, false);
        _envParentObj.name = "EnvSource";
        m_EnvSrc = _envParentObj.AddComponent<AudioSource>();
        m_EnvSrc.playOnAwake = false;
        // 休止中のリバーブゾーンの影響を受けない
        m_EnvSrc.bypassReverbZones = true;
    }

    /// <summary>
    /// BGM音量変更
    /// </summary>
    /// <param name="_vol">Vol.</param>
    public void ChangedBgmVolByUser( int _vol){

        // Sets the playing track straight to the user level, without the track's own volume
        // factor; a stopped track takes the new value on its next PlayBgm.
        m_BgmUserVol = _vol;
        if( m_BgmSrcList[(int)m_CurrentBgm].isPlaying){
            m_BgmSrcList[(int)m_CurrentBgm].volume = m_BgmUserVol / 100f;
        }
    }
    /// <summary>
    /// SE音量変更
    /// </summary>
    /// <param name="_vol">Vol.</param>
    public void ChangedSeVolByUser( int _vol){
        // Takes effect on the next PlaySe; sounds already playing keep their volume.
        m_SeUserVol = _vol;
    }
    /// <summary>
    /// 環境音量変更
    /// </summary>
    /// <param name="_vol">Vol.</param>
    public void ChangedEnvVolByUser( int _vol){
        m_EnvUserVol = _vol;
        // Example: a track factor of 0.8 and a user value of 50 give 0.4.
        m_EnvSrc.volume = m_CurrentEnvVol * m_EnvUserVol / 100;
    }
    /// <summary>
    /// ローカルに音量設定を保存
    /// </summary>
    public void SaveSoundSetting(){

        // Only this call persists the volumes; the Changed methods keep them in memory.
        PlayerPrefs.SetInt( m_bgmVolKey, m_BgmUserVol);
        PlayerPrefs.SetInt( m_SeVolKey, m_SeUserVol);
        PlayerPrefs.SetInt( m_EnvVolKey, m_EnvUserVol);
    }

    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="_seType">SE削ya</param>
    /// <param name="_vol">音量。基本1で</param>
    /// <param name="_pitch">ピッチ</param>
    /// <param name="_delay">ディレイ</param>
    public void PlaySe( SeType _seType, float _vol = 1, float _pitch = 1, float _delay = 0){

        // A delayed request re-enters through a DOTween timer with zero delay, so the checks below
        // run at play time.
        if( _delay > 0){
            DOVirtual.DelayedCall( _delay, ()=>{
                PlaySe( _seType, _vol, _pitch, 0);
            });
            return;
        }
        int _i = (int)_seType;
		// A sound of the same type that started less than 0.09 s ago drops this request, so bursts
		// of one SE do not restart it every frame; each type has one source, so any later Play
		// cuts the older sound.
		if( m_SeSrcList[_i].isPlaying && m_SeSrcList[_i].time < 0.09f)
			return;

        SeData _data = SoundMaster.I.GetData( _seType);
        // Example: BaseVol 0.8, requested volume 1 and user value 50 give 0.4; random volume then
        // scales this by 0.6–1, and random pitch scales the pitch by 0.8–1.2.
        float _tmpVol = _data.BaseVol * _vol * m_SeUserVol / 100;
        // ランダム音量
        if( _data.IsRandomVol){
            float _volR = Random.Range( 0.6f, 1f);
            _tmpVol *= _volR;
        }
        // ランダムピッチ
        if( _data.IsRandomPitch){
            float _pitchR = Random.Range( 0.8f, 1.2f);
            _pitch *= _pitchR;
        }
        m_SeSrcList[_i].volume = _tmpVol;
        m_SeSrcList[_i].pitch = _pitch;
        m_SeSrcList[_i].Play();
    }

    /// <summary>
    /// Follows m_CurrentBgm, so it names the newest requested track even while the old one is still
    /// fading out.
    /// </summary>
    public AudioSource CurrentBgmSource{ get => m_BgmSrcList[(int)m_CurrentBgm]; }
    public float VisiualizeSize{ get => m_LowHitAddSize; }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="_bgmType">BGM種類</param>
    /// <param name="_vol">音量。基本1で</param>
    /// <param name="_isLoop">ループするか</param>
    /// <param name="_fadeTime">演出のフェードアウトした時間</param>
    public void PlayBgm( BgmType _bgmType, float _vol = 1, bool _isLoop = true, float _fadeTime = 1, bool isClossFade = false){
        // Asking for the same track sets its volume and loop at once with no fade, and restarts it
        // only if it has stopped.
        if( m_CurrentBgm == _bgmType){
            CurrentBgmSource.volume = _vol * m_BgmUserVol / 100;
            CurrentBgmSource.loop = _isLoop;
			if( CurrentBgmSource.isPlaying == false)
            	CurrentBgmSource.Play();
			
            return;
        }

        // 音量が鳴っているものをフェードアウト
        if( m_BgmSrcList[(int)m_CurrentBgm].isPlaying){
            // The old track fades to zero, on unscaled time like the new one, but is not stopped.
            m_BgmSrcList[(int)m_CurrentBgm].DOFade( 0, _fadeTime).SetUpdate(true);
        }

        // The current track changes before the fade-in, so a later StopBgm or fade acts on the new
        // track.
        m_CurrentBgm = _bgmType;
        float _newBgmVol = _vol * m_BgmUserVol / 100;
        // Kept as the restore target used by FadeVolOffBgmAndEnv.
        m_CurrentBgmVol = _newBgmVol;
        m_BgmSrcList[(int)_bgmType].loop = _isLoop;
        // Play restarts the clip even if this source was still fading out from an earlier switch,
        // and the fade starts from the volume the source has at that moment.
        m_BgmSrcList[(int)_bgmType].Play();

        // クロスフェード中もUpdateのスピードで
        m_BgmSrcList[(int)_bgmType].DOFade( m_CurrentBgmVol, _fadeTime).SetUpdate(true);

    }

    /// <summary>
    /// BGM停止
    /// </summary>
    /// <param name="_fadeTime">演出のフェードアウトした時間</param>
    public void StopBgm( float _fadeTime = 1){

        // The index is captured so the completion callback stops this track even if another
        // becomes current during the fade; a track that is not playing is left as it is.
        int _bgmNo = (int)m_CurrentBgm;
        if( m_BgmSrcList[_bgmNo].isPlaying){
            m_BgmSrcList[_bgmNo].DOFade( 0, _fadeTime).SetUpdate(true).OnComplete(()=>{
                m_BgmSrcList[_bgmNo].Stop();
            });
            return;
        }
    }

    /// <summary>
    /// Bgm.環境音をフェードアウト
    /// </summary>
    public void FadeVolOffBgmAndEnv( float _vol = 0, float _fadeTime = 0.5f){
        // The BGM cache is the track's target volume, while the ambience cache is the source's
        // volume right now, which may be part way through a fade.
        m_CacheBgmVol = m_CurrentBgmVol;
        m_CacheEnvVol = m_EnvSrc.volume;
        // The BGM target includes the user factor; the ambience always fades to 0.
        _vol *= m_BgmUserVol/100f;
        if( m_BgmSrcList[(int)m_CurrentBgm].isPlaying){
            m_BgmSrcList[(int)m_CurrentBgm].DOFade( _vol, _fadeTime).SetUpdate(true);
        }
        if( m_EnvSrc.isPlaying){
            m_EnvSrc.DOFade( 0, _fadeTime).SetUpdate(true);
        }
    }

    /// <summary>
    /// Bgm.環境音をフェードインさせて戻す
    /// </summary>
    public void FadeRePlayBgmAndEnv( float _fadeTime = 0.5f){
        // Sources that stopped in the meantime are not restored; without an earlier fade-off the
        // caches hold their default of 0.
        if( m_BgmSrcList[(int)m_CurrentBgm].isPlaying){
            m_BgmSrcList[(int)m_CurrentBgm].DOFade( m_CacheBgmVol, _fadeTime).SetUpdate(true);
        }
        if( m_EnvSrc.isPlaying){
            m_EnvSrc.DOFade( m_CacheEnvVol, _fadeTime).SetUpdate(true);
        }
    }

    /// <summary>
    /// 環境音再生
    /// </summary>
    /// <param name="_envType">環境音削ya</param>
    /// <param name="_isLoop">ループするか</param>
    public void PlayEnvSe( EnvSoundType _envType, float _vol = 1, bool _isLoop = true){

        // Asking for the current ambience does nothing, even with a new volume or loop setting.
        if( m_CurrentEnv == _envType)
            return;

        m_CurrentEnv = _envType;
        // The clip is loaded before any fade, so the callback only has to swap it in.
        AudioClip _envClip = LoadResource.LoadAt<AudioClip>( SoundDefine.GetEnvClipPath( _envType));

        m_CurrentEnvVol = _vol;
        // ユーザ音量反映
        float _newVol = _vol * m_EnvUserVol / 100;

        // 音量が鳴っているものをフェードアウト
        if( m_EnvSrc.isPlaying){
            // A playing ambience fades out over 1 s, then the new clip starts and fades up over 1
            // s; otherwise the new clip starts at 0 and fades up at once.
            m_EnvSrc.DOFade( 0, 1f).SetUpdate(true).OnComplete(()=>{
                m_EnvSrc.clip = _envClip;
                m_EnvSrc.loop = _isLoop;
                m_EnvSrc.Play();
                m_EnvSrc.DOFade( _newVol, 1f);
            });
        }else{
            m_EnvSrc.volume = 0;
            m_EnvSrc.clip = _envClip;
            m_EnvSrc.loop = _isLoop;
            m_EnvSrc.Play();
            m_EnvSrc.DOFade( _newVol, 1f);
        }
    }
    /// <summary>
    /// 環境音停止
    /// </summary>
    public void StopEnv( float _fadeTime = 1){
        // The ambience can be asked for again once stopped.
        m_CurrentEnv = EnvSoundType.None;
        // When the ambience is already stopped, nothing else happens.
        if( m_EnvSrc.isPlaying){
            m_EnvSrc.DOFade( 0, _fadeTime).SetUpdate(true).OnComplete(()=>{
                m_EnvSrc.Stop();
            });
            return;
        }
    }
}
