/*
 * Creates one instance per TManager type in the static constructor, using Activator with nonPublic
 * set to true so that a private parameterless constructor also works. The two-parameter variant
 * adds a Hashtable registry keyed by int UID, and Update is an empty virtual hook for subclasses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Manager를 만들기 위함
/// </summary>
/// <typeparam name="TManager">본인의 자식 타입</typeparam>
/// <typeparam name="TBase">본인의 자료형</typeparam>
public class Singleton<TManager, TBase> 
{

	static public TManager instance { get; private set; }

	/// <summary>
	/// The table is static, so there is one per closed generic type, shared by every caller of that
	/// type.
	/// </summary>
	static public Hashtable hashTable { get; private set; }

	static Singleton()
	{
		if (Singleton<TManager, TBase>.instance == null)
		{
			Singleton<TManager, TBase>.instance = (TManager) Activator.CreateInstance(typeof(TManager), true);
			hashTable = new Hashtable();
		}
	}

	public virtual void Update(){}

	public void Add(int paramUID, TBase paramBase)
	{
		// Hashtable.Add throws ArgumentException if the UID is already present.
		hashTable.Add(paramUID, paramBase);
	}

	public TBase Find(int paramUID)
	{
		// A missing UID reads back as null. Casting that null gives null for reference types but
		// throws NullReferenceException when TBase is a value type.
		return (TBase)hashTable[paramUID];
	}

	public void Remove(int paramUID)
	{
		if ( hashTable.Contains(paramUID) )
		{
			hashTable.Remove(paramUID);
		}
	}

	public void RemoveAll()
	{
		hashTable.Clear();
	}
}

public class Singleton<TManager>
{
	static public TManager instance { get; private set; }
	
	static Singleton()
	{
		if (Singleton<TManager>.instance == null)
		{
			Singleton<TManager>.instance = (TManager) Activator.CreateInstance(typeof(TManager), true);
		}
	}
	
	public virtual void Update(){}
}
