/*
 * Loads one background prefab per change of boss for chapters 1 to 5, keeps them hidden, and shows
 * the one that matches a selected chapter and stage. Start builds two maps in a single pass: one
 * from stage id (chapter * ChapterDivision + stage) to a background key, and one from key to the
 * loaded object. SelectBG turns a chapter and stage into that id and starts a coroutine that waits
 * for the id, hides the current background and shows the new one. A chapter of 0 or below shows
 * the separate tutorial background instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class StageSelectBGController  : MonoBehaviour {

    Dictionary<int, string>         m_BGKeys;
    Dictionary<string, GameObject>  m_BGDictionary;
    GameObject                      m_CurrentBG;
    int m_SelectStage;
    GameObject TutorialBG;
    // Use this for initialization
    void Start () 
    {
        m_BGKeys = new Dictionary<int, string >();
        m_BGDictionary = new Dictionary<string, GameObject>();
        // The tutorial background is kept apart from both maps and only toggled by SelectBG, which
        // uses it without a null check, so Start has to run before the first SelectBG call.
        TutorialBG = Immortal<ResourceManager>.instance.LoadPrefap( TK2DResourcesPath.TK2DPath +"Map/Stage00/MapInfo/BackGround/BackGround1", this.gameObject, Vector3.zero, Vector3.zero );
        TutorialBG.SetActive( false );
        // The coroutine never yields before its closing yield break, so every background is loaded
        // within this Start call.
        StartCoroutine( CreateStageBG() );
	}
    
    IEnumerator CreateStageBG()
    {

        DrariTecStatTable statManager = Singleton<DrariTecStatTable>.instance;
        ResourceManager rManager = Immortal<ResourceManager>.instance;
        // Escaped braces let the path be formatted three times. This call inserts MapPath and
        // leaves Stage{0:D2} and BackGround{{0}}. The chapter pass then gives e.g.
        // Stage01/.../BackGround{0}, and the bgIndex pass gives .../BackGround1.
        string path = string.Format( "{0}Stage{{0:D2}}/MapInfo/BackGround/BackGround{{{{0}}}}", TK2DResourcesPath.MapPath );
        string preBossName = string.Empty;
        string strKey = string.Empty;
        int bgIndex = 0;

        // Runs chapters 1 through MaxChapterHalf - 1, which is 1 to 5 with the values in Common.
        for( int chapter = 1; chapter < Common.MaxChapterHalf; ++chapter )
        {
            string stagePath = string.Format( path, chapter );

            bgIndex = 0;

            for( int stage = 0; stage < Common.MaxStage; ++stage )
            {
                string bossName = statManager.GETBossName( chapter, stage + 1 );
                // A new background is loaded only when the boss differs from the previous stage's
                // boss. preBossName is not reset per chapter, so this comparison also spans the
                // chapter boundary, while bgIndex restarts at 1 in each chapter.
                if( !preBossName.Contains( bossName ) )
                {
                    ++bgIndex;
                    GameObject backGround = rManager.LoadPrefap( string.Format( stagePath, bgIndex ), this.gameObject, Vector3.zero, Vector3.zero );
                    
                    if( backGround )
                    {
                        backGround.SetActive( false );
                        string backGroundName = string.Format( "{0} Chapter {1}", chapter,backGround.name );

                        backGround.name = backGroundName;

                        // strKey changes only when a load succeeds, so stages that share a boss,
                        // or that follow a failed load, map to the last loaded key.
                        strKey = backGroundName;
                        m_BGDictionary.Add( strKey, backGround );
                        // Any background with a Stage3_Snow child gets the particle on that
                        // child's first child set to size 0.025.
                        Transform trSnow = backGround.transform.FindChild( "Stage3_Snow" );
                        if( trSnow != null )
                        {
                            Transform trChild = trSnow.transform.GetChild(0);
                            if( trChild != null )
                            {
                                ParticleSystem snowParticle = trChild.GetComponent<ParticleSystem>();
                                if( snowParticle != null )
                                {
                                    snowParticle.startSize = 0.025f;
                                }
                            }
                            
                        }

                    }
                    preBossName = bossName;
                }
                // Every stage gets an entry. For example, chapter 2 with stage index 3 gives 2 *
                // 100 + 4 = 204.
                m_BGKeys.Add( chapter * Common.ChapterDivision + stage + 1, strKey );
                
                
            }
        }
        yield break;
    }
   


    public void SelectBG( int chapter, int stage )
    {
        if( chapter > 0 )
        {
            TutorialBG.SetActive( false );
            // Stopping by name works because the coroutine is started with the same string, so a
            // pending selection is replaced rather than run alongside the new one.
            StopCoroutine( "SelectBGIEnumerator" );

            // The id is built from ChapterConverter's result rather than from chapter itself, and
            // is looked up in m_BGKeys.
            m_SelectStage = UtilManager.ChapterConverter( chapter ) * Common.ChapterDivision + stage;

            StartCoroutine( "SelectBGIEnumerator" );

        }
        else
        {
            TutorialBG.SetActive( true );
            if( m_CurrentBG!= null )
            {
                m_CurrentBG.SetActive(false);
            }
            // Choosing the tutorial also stores chapter 0, stage 1 as the current selection.
            Singleton<DataManager>.instance.Chapter = 0;
            Singleton<DataManager>.instance.Stage = 1;
        }

    }

    IEnumerator SelectBGIEnumerator()
    {
        // Polls once per frame until the id is registered. An id that never appears keeps this
        // waiting until the next SelectBG stops it.
        while( !m_BGKeys.ContainsKey( m_SelectStage ) )
        {
            yield return null;
        }

        string key = m_BGKeys[ m_SelectStage ];

        

        // A key with no loaded object leaves the current background shown.
        if( m_BGDictionary.ContainsKey( key ) )
        {

            if( m_CurrentBG != null )
            {
                m_CurrentBG.SetActive( false );

            }

            m_CurrentBG = m_BGDictionary[ key ];
            m_CurrentBG.SetActive( true );
        }
        yield break;
    }
}
