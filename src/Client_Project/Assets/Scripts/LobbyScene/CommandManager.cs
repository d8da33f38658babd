/*
 * Keeps two registries of handlers: string-keyed Command objects that run with no arguments, and
 * int-keyed JsonRecvBase handlers that receive a JSON string, a type and success and failure
 * callbacks. Add overwrites any entry already under the same key. Excute, GetInstance and Remove
 * first pass the key through the private Check overloads, so an absent or out-of-range key gives
 * false, null or no change. Clean empties both tables, and the finalizer calls it.
 */
using System.Collections.Generic;
using JsonFx.Json;
using System;

// Command
public class CommandManager : Singleton<CommandManager>
{
    /// <summary>
    /// String-keyed handlers that Excute(string) runs with no arguments.
    /// </summary>
    Dictionary<string, Command> commandTable;
    /// <summary>
    /// Int-keyed JSON handlers. Add and Check reject other keys, so valid keys run from 0 to
    /// int.MaxValue - 1.
    /// </summary>
    Dictionary<int, JsonRecvBase> commandTableInt;
    
    /// <summary>
    /// 오브젝트 생성시 Dictionary  초기화
    /// </summary>
    CommandManager()
    {
        commandTable = new Dictionary<string, Command>();
        commandTableInt = new Dictionary<int, JsonRecvBase>();
    }

    /// <summary>
    /// 오브젝트 소멸,프로그램 종료시 Dictionary 삭제
    /// </summary>
    ~CommandManager()
    {
        Clean();
        commandTable = null;
        commandTableInt = null;
    }

    /// <summary>
    /// 커맨드 추가
    /// </summary>
    /// <param name="key"></param>
    /// <param name="cmd"></param>
    public void Add(string key, Command cmd)
    {
        // A null cmd, or a key that StringNullCheck flags, is ignored without error. An existing
        // key is overwritten, so the last Add wins.
        if(!UtilManager.StringNullCheck(key) && cmd != null)
        {
            if(commandTable.ContainsKey(key))
            {
                commandTable[key] = cmd;
            }
            else
            {
                commandTable.Add(key, cmd);
            }
        }
    }
    public void Add(int key, JsonRecvBase cmd)
    {
        // Example: Add(-1, h) or Add(int.MaxValue, h) stores nothing, and Check also rejects those
        // keys on lookup.
        if(key > -1 && key < int.MaxValue && cmd != null)
        {
            if(commandTableInt.ContainsKey(key))
            {
                commandTableInt[key] = cmd;
            }
            else
            {
                commandTableInt.Add(key, cmd);
            }
        }
    }
    /// <summary>
    /// 커맨드 실행
    /// </summary>
    /// <param name="key"></param>
    public bool Excute(string key)
    {
        if(Check(key)) 
        {
            // Passes on the command's own result. An unknown key also gives false, so a caller
            // cannot tell it apart from a failed run.
            return commandTable[key].Excute();
        }
        return false;
    }
    public bool Excute(int key, string jsonData, int type,Action successCallBack, Action failCallBack)
    {
        // When the key is missing or StringNullCheck flags jsonData, neither callback is called
        // here and the method just returns false.
        if(Check(key) && !UtilManager.StringNullCheck(jsonData))
        {
            return commandTableInt[key].Excute(jsonData, type, successCallBack, failCallBack);
        }
        return false;
    }

    public JsonRecvBase GetInstance(int key)
    {
        if(Check(key))
        {
            return commandTableInt[key];
        }
        // An unknown or out-of-range key gives null, so callers must test the result before using
        // it.
        return null;
    }

    /// <summary>
    /// 커맨드 제거
    /// </summary>
    /// <param name="key"></param>
    public void Remove(string key)
    {
        // Removing an unregistered key does nothing and reports nothing.
        if(Check(key))
        {
            commandTable.Remove(key);
        }
    }
    public void Remove(int key)
    {
        if(Check(key))
        {
            commandTableInt.Remove(key);
        }
    }

    /// <summary>
    /// 등록된 커맨드가 있는지 체크
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    bool Check(string key)
    {
        // This empty-table test returns early; the ContainsKey test below would also give false.
        if(commandTable.Count == 0)
        {
            return false;
        }

        if(!UtilManager.StringNullCheck(key))
        {
            if(commandTable.ContainsKey(key))
            {
                return true;
            }
        }
        return false;
    }
    bool Check(int key)
    {
        if(commandTableInt.Count == 0)
        {
            return false;
        }

        if(key > -1 && key < int.MaxValue)
        {
            if(commandTableInt.ContainsKey(key))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 커맨드 전체 삭제
    /// </summary>
    [Obsolete("use Clean")]
    public void RemoveAll()
    {
        Clean();
    }
    /// <summary>
    /// Clears both tables together; string and int registrations cannot be cleared separately.
    /// </summary>
    public void Clean()
    {
        commandTable.Clear();
        commandTableInt.Clear();
        System.GC.Collect();
    }
}
