/*
 * A persistent utility singleton. It loads scenes and runs a completion callback on the first
 * frame after loading ends. GameReset destroys every active GameObject except a fixed list of
 * manager names. Coroutines ramp the shared FlowSpeed.flowSpeedMultiple between 0 and 1, and the
 * background scripts read that value. Static helpers cover knockback velocity, comma-split
 * parsing, enum conversion, chapter-number folding, and SendMessage wrappers that skip null
 * targets and ignore missing receivers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 게임 중 공용적으로 사용될 함수의 모음 입니다.
/// </summary>
public sealed class UtilManager : Immortal<UtilManager>
{
	System.Action LoadEndFunc=null;	//불러오기가 끝나면 처리
	bool isIEnumerator = false;
	/// <summary>
	/// A non-empty name means a load is pending and the callback has not yet run.
	/// </summary>
	string LoadLevelName = string.Empty;    //불러오기 중인 레벨이름
	
	protected override void AwakeInit()
    {
        base.AwakeInit();
    }

	void Update()
    {
		if(Application.isLoadingLevel)	//혹시나 중간에 다른 곳에서 씬을 불러와 방지
			return ;

		if(LoadLevelName != string.Empty)    //불러오기 발생
		{
			// Runs on the first Update after the loading flag clears.
			LoadComplete() ;
		}
	}
	
	/// <summary>
	/// 씬을 불러옵니다
	/// </summary>
	/// <param name="LevelName">불러올 씬의 이름</param>
	/// <param name="LoadEnd">불러오기 후 처리</param>
    public void LoadLevel(string LevelName, System.Action LoadEnd=null )
    {
        UIDrawCall.ReleaseAll() ;
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
		Application.LoadLevel(LevelName) ;
        // Unity switches scenes at the end of the frame, so GameReset here destroys the current
        // scene's objects except the kept names.
        GameReset() ;
        LoadLevelName = LevelName ;
		LoadEndFunc = LoadEnd ;
    }
	
	/// <summary>
	/// 씬 불러오기가 끝났습니다
	/// </summary>
	void LoadComplete()
	{
		if(LoadEndFunc != null)
		{
			LoadEndFunc() ;
		}
        // Cleared after the callback runs, so the pending state ends even when no callback was
        // given.
        LoadLevelName = string.Empty;
		LoadEndFunc = null ;
	}
	
	/// <summary>
	/// 오브젝트의 clone이라는 단어를 제거합니다.
	/// </summary>
	/// <param name="go">Target.</param>
	public static void ObjectCloneDestroy(GameObject go)
    {
        if(go == null) return ;
		
		// Removes the "(Clone)" suffix Unity adds to instantiated names; for example "Box(Clone)"
		// becomes "Box".
		go.name = go.name.Replace("(Clone)", string.Empty) ;
	}
	
	/// <summary>
	/// Game에 사용된 모든 오브젝트를 파괴합니다.
	/// </summary>
	public void GameReset()
    {
		// FindObjectsOfType returns only active GameObjects, and survivors are matched by exact
		// name. A child with a different name under a kept object is still destroyed.
		GameObject[] allObjects = (FindObjectsOfType(typeof(GameObject)) as GameObject[]) ;

		for(int i = 0 ; i < allObjects.Length ; ++i)
        {
            //이름을 체크하여 선택적으로 보존 가능.
            if (allObjects[i].name != "UIStateManager" &&
                allObjects[i].name != "UIManager" &&
                allObjects[i].name != "UtilManager" &&
                allObjects[i].name != "QuestManager" &&
                allObjects[i].name != "UIRoot" &&
                allObjects[i].name != "UICamera" &&
                allObjects[i].name != "DataManager" &&
                allObjects[i].name != "UITutorialStateManager"
                )
            {
                Destroy(allObjects[i]);
            }
		}
        System.GC.Collect() ;
        Resources.UnloadUnusedAssets() ;
    }
	
	/// <summary>
	/// 게임의 배경이 흘러간다.
	/// </summary>
	/// <param name="fastStop">고속 셋팅</param>
    /// <param name="StopSpeed">배경 정지 속도</param>
    /// <param name="isMust">강제실행</param>
	public void GameBackGroundFlowStop(bool fastStop = false, float StopSpeed = 1f, bool isMust = false)
	{
		if(isMust)
		{
			// Stops every coroutine on this component, including a ramp in progress, and clears
			// the busy flag so the new stop can start.
			StopAllCoroutines();
			isIEnumerator = false ;
		}
		StartCoroutine(FlowSpeedControl(false, fastStop, StopSpeed));
	}
	
	public void GameBackGroundFlowStart(bool fastStart = false, float StartSpeed = 1f)
    {
        InGamePlayManager.instance.GETAllGameStateRun = true;

        StartCoroutine(FlowSpeedControl(true, fastStart, StartSpeed));
	}
	
	IEnumerator FlowSpeedControl(bool isMove, bool isFast, float Speed)
    {
		// Only one ramp runs at a time; a request made during a ramp is dropped, not queued.
		if(isIEnumerator)
			yield break ;

        // Requests that are already at their target value end here without touching any state.
        if(((isMove && FlowSpeed.flowSpeedMultiple == 1) || (!isMove && FlowSpeed.flowSpeedMultiple == 0)))
			yield break ;

        isIEnumerator = true ;

        if(!isFast)
        {
			float preTime = Time.realtimeSinceStartup;
            float afterTIme = 0;
            float interval = 0;
            while(true)
            {
                yield return null;
				
				afterTIme = Time.realtimeSinceStartup ;
				
				// Speed is the real-time seconds for a full 0-to-1 ramp. With Speed 2, a 0.1 s
				// frame adds 0.05, and timeScale has no effect.
				interval = (afterTIme - preTime) / Speed;
				
                FlowSpeed.flowSpeedMultiple += isMove ? interval : -interval;

                if(FlowSpeed.flowSpeedMultiple >= 1 || FlowSpeed.flowSpeedMultiple <= 0)
                    break;

                preTime = afterTIme;
            }
        }
        // Clamps to exactly 1 or 0 after an overshoot; a fast request skips the loop and sets the
        // value at once.
        FlowSpeed.flowSpeedMultiple = isMove ? 1 : 0;

        if(!isMove)
            InGamePlayManager.instance.GETAllGameStateRun = false;

		isIEnumerator = false ;
	}
	
	/// <summary>
	/// 밀려나는 값을 적용합니다.
	/// </summary>
	/// <param name="go">밀려날 대상</param>
	/// <param name="knockBackType">밀려나는 방향</param>
	/// <param name="knockBackValueX">x축으로 밀려나는 값</param>
	/// <param name="knockBackValueY">y축으로 밀려나는 값</param>
	public static void TakeKnockBack(GameObject go, KnockBackDir knockBackType, float knockBackValueX = 0, float knockBackValueY = 0)
    {
        if(go)
        {
            if(go.rigidbody2D == null)
            {
                go.AddComponent<Rigidbody2D>().fixedAngle = true ;
            }
            // Velocity is zeroed first, so a direction not listed below leaves the object stopped.
            // Left and right use only X, up uses only Y, and the diagonals combine both; for
            // example right-diagonal with X 3 and Y 5 gives (3, 5).
            go.rigidbody2D.velocity = Vector2.zero ;
            switch(knockBackType)
            {
                case KnockBackDir.KnockBack_Left:
                {
                    go.rigidbody2D.velocity = (Vector2)(Vector3.left * knockBackValueX);
                }
                break;
                
                case KnockBackDir.KnockBack_Right:
                {
                    go.rigidbody2D.velocity = (Vector2)(Vector3.right * knockBackValueX);
                }
                break;
                
                case KnockBackDir.KnockBack_Up:
                {
                    go.rigidbody2D.velocity = (Vector2)(Vector3.up * knockBackValueY);
                }
                break;
                
                case KnockBackDir.KnockBack_RightDiagonal:
                {
                    go.rigidbody2D.velocity = (Vector2)((Vector3.right * knockBackValueX) + (Vector3.up * knockBackValueY));
                }
                break;
                
                case KnockBackDir.KnockBack_LeftDiagonal:
                {
                    go.rigidbody2D.velocity = (Vector2)((Vector3.left * knockBackValueX) + (Vector3.up * knockBackValueY));
                }
                break;
                
			}
		}
	}
	
	/// <summary>
	/// 문자열에서 띄어쓰기 제거
	/// </summary>
	/// <param name="_str"></param>
	/// <returns></returns>
	public static string SubGap(string _str)
	{
		int iPos = 0 ;
		int iOriPos = 0 ;
		string str = _str;
		while(true)
		{
			// Removes each space character one at a time until none remain; tabs and other
			// whitespace stay. For example "a b c" becomes "abc".
			iPos = str.IndexOf(" ") ;
			
			if(iPos >= 0)
			{
				string subString = str.Substring(0, iPos);

				iOriPos = iPos + 1;
				
				string FinalString = subString + str.Substring(iOriPos);
				
				str = FinalString ;
				
				continue ;
			}
			else
			{
				return str ;
			}
		}
	}
	
	/// <summary>
	/// , 로 구분된 문자열을 Int로 변환
	/// </summary>
	/// <param name="text"></param>
	/// <param name="list"></param>
	public static void GetSplitToInt(string text, List<int> list)
	{
		if(list == null)
			list = new List<int>() ;
		
		// Values are appended to the caller's list and existing contents are kept. A blank entry
		// such as " " trims to empty and makes Convert.ToInt32 throw FormatException.
		string[] tempString =  text.Split(',') ;
		int listCount = tempString.Length ;
		for(int index = 0 ; index < listCount ; ++index)
		{
			if(StringNullCheck(tempString[index]))
				continue ;
			
			list.Add(System.Convert.ToInt32(tempString[index].Trim())) ;
		}
	}

	/// <summary>
	/// , 로 구분된 문자열을 String로 변환
	/// </summary>
	/// <param name="text"></param>
	/// <param name="list"></param>
	public static void GetSplitToString(string text, List<string> list)
	{
		if(list == null)
			list = new List<string>() ;
		
		string[] tempString =  text.Split(',') ;
		int listCount = tempString.Length ;
		for(int index = 0 ; index < listCount ; ++index)
		{
			if(StringNullCheck(tempString[index]))
				continue ;

			// Length is checked before trimming. In "ab, cd,efg", "ab" is dropped, " cd" is kept
			// as "cd", and "efg" is kept.
			if(tempString[index].Length > 2)
				list.Add(tempString[index].Trim()) ;
		}
	}

	/// <summary>
	/// , 로 구분된 문자열을 Enum으로 변환
	/// </summary>
	/// <param name="text"></param>
	/// <param name="list"></param>
	public static void GetSplitToEnum<T>(string text, List<T> list)
	{
		if(list == null)
			list = new List<T>() ;
		
		string[] tempString =  text.Split(',') ;
		int listCount = tempString.Length ;
		for(int index = 0 ; index < listCount ; ++index)
		{
			if(StringNullCheck(tempString[index]))
				continue ;
			
			// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not in
			// the enum.
			list.Add(StringToEnum<T>(tempString[index].Trim())) ;
		}
	}

	/// <summary>
	/// 열거형 데이터의 이름을 String 배열 형태로 반환 합니다.
	/// </summary>
	/// <returns></returns>
	public static string[] EnumToStringArray<T>()
	{
		return System.Enum.GetNames(typeof(T)) ;
	}
	
	public static string EnumToString(object value)
	{
		return System.Enum.GetName(value.GetType(), value);
	}
	
	public static int EnumToInt(object value)
	{
		// Converting to the value's own type keeps it a boxed enum, and the unbox to int succeeds
		// only when the enum's underlying type is int.
		object ret = System.Convert.ChangeType(value, value.GetType());
		return (int)ret;
	}
	
	public static string EnumToString<T>(object value)
	{
		return System.Enum.GetName(typeof(T), value);
	}
	
	public static T StringToEnum<T>(string value)
	{
		return (T)System.Enum.Parse(typeof(T), value);
	}
	
	public static bool StringNullCheck(string targetString)
	{
		// Whitespace-only strings count as non-empty here.
		if(string.IsNullOrEmpty(targetString))
			return true ;
		
		return false ;
	}

    public static bool StringNullCheck(string[] targetStrings)
	{
        // Returns true if any element is null or empty; an empty array gives false.
        int length = targetStrings.Length ;
		for(int i = 0 ; i < length ; ++i)
			if(string.IsNullOrEmpty(targetStrings[i]))
			return true ;

        return false ;
    }
	
	/// <summary>
	/// 챕터를 스테이지2 스테이지 4에서 호출했는데,
	/// 2스테이지 4라고 할 수 있도록 챕터 번호를 되돌림
	/// </summary>
	public static int ChapterConverter()
	{
		int iCount = 0 ;

		if(Singleton<DataManager>.instance.Chapter < 6)
		{
			iCount = Singleton<DataManager>.instance.Chapter ;
		}
		else
		{
			iCount = Singleton<DataManager>.instance.Chapter;

			// Folds chapters 6 and above into 1–5 by repeatedly subtracting 5; for example 7
			// becomes 2, 10 becomes 5 and 12 becomes 2.
			while(iCount >= 6)
			{
				iCount -= 5;
			}
		}

		return iCount;
	}

	/// <summary>
	/// 챕터를 스테이지2 스테이지 4에서 호출했는데,
	/// 2스테이지 4라고 할 수 있도록 챕터 번호를 되돌림
	/// </summary>
	public static int ChapterConverter(int chapter)
	{
		int iCount = 0 ;
		
		if(chapter < 6)
		{
			iCount = chapter ;
		}
		else
		{
			iCount = chapter;
			
			// Same folding as the parameterless overload, applied to the given chapter; values
			// below 6, including 0 and negatives, are returned unchanged.
			while(iCount >= 6)
			{
				iCount -= 5;
			}
		}
		
		return iCount;
	}

	/// <summary>
	/// 콜백 함수 호출
	/// </summary>
	/// <param name="target"></param>
	/// <param name="targetFunction"></param>
	public static void CallFunctionFromTarget(Transform target, string targetFunction)
	{
		// A destroyed Transform also tests false here, and DontRequireReceiver means a target
		// without the method raises no error.
		if(target)
		{
			target.gameObject.SendMessage(targetFunction, SendMessageOptions.DontRequireReceiver) ;
		}
	}

	public static void CallFunctionFromTarget(Transform target, string targetFunction, object sendValue)
	{
		if(target)
		{
			target.gameObject.SendMessage(targetFunction, sendValue, SendMessageOptions.DontRequireReceiver) ;
		}
	}
	
	public static void CallFunctionFromTarget(GameObject target, string targetFunction, object sendValue)
	{
		if(target)
		{
			target.SendMessage(targetFunction, sendValue, SendMessageOptions.DontRequireReceiver) ;
		}
	}
	
	public static void CallFunctionFromTarget(GameObject target, string targetFunction)
	{
		if(target)
		{
			target.SendMessage(targetFunction, SendMessageOptions.DontRequireReceiver) ;
		}
	}
	
	public static void CallParentFunctionFromTarget(GameObject target, string targetFunction, object sendValue)
	{
		if(target)
		{
			// SendMessageUpwards calls the method on the target and on each of its ancestors.
			target.SendMessageUpwards(targetFunction, sendValue, SendMessageOptions.DontRequireReceiver) ;
		}
	}
	
	public static void CallParentFunctionFromTarget(GameObject target, string targetFunction)
	{
		if(target)
		{
			target.SendMessageUpwards(targetFunction, SendMessageOptions.DontRequireReceiver) ;
		}
	}
}
