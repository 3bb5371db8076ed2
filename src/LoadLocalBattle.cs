/*
 * Lazily created singleton that parses the LocalBattle text resource into byte lists keyed by camp
 * number; call loadLocalBattleData before getLocalBattleByCampId.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class LoadLocalBattle{
	
	private static LoadLocalBattle localBattle;
	string FILE_PATH = "Assets/Resources/";
	string FILE_NAME = "LocalBattle";
	private Dictionary<byte,List<byte>> localBattleData = new Dictionary<byte,List<byte>>();
	
	public LoadLocalBattle()
	{	
	}
	
	public static LoadLocalBattle getInstance()
	{
		if (localBattle == null)
		{
			localBattle = new LoadLocalBattle();
		}
		return localBattle;
	}
	
	public void loadLocalBattleData()
	{
		TextAsset textAsset = Resources.Load (FILE_NAME) as TextAsset;
		if (textAsset == null)
		{
			return ;
		}
		string text = textAsset.text;
		string[] msgs = text.Split(new char[]{'\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
		
		byte camp = 0; 
		// A resource with only one non-empty line loads nothing.
		if(msgs.Length>1)
		{
			for(int i=0; i<msgs.Length;++i)
			{
				string t = msgs[i];
				string[] strings =t.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
				List<byte> list = new List<byte>();
				
				// Camps are numbered from 1 in line order, so the first line is camp 1.
				camp ++;
				for(int j =0;j<strings.Length;++j)
				{
					// Each token is read as hex, e.g. "0A 1F" gives 10 and 31; a non-hex token or
					// one above FF throws.
					byte temp = Convert.ToByte(strings[j],16);
					list.Add(temp);
				}
				// An existing key is kept, so a second load adds nothing.
				if(!localBattleData.ContainsKey(camp))
				{
					localBattleData.Add(camp,list);
				}
			}
		}
	}
	
	public List<byte> getLocalBattleByCampId(byte camp)
	{
		if(localBattleData.ContainsKey(camp))
		{
		    return localBattleData[camp];
		}
		else
		{
			// Callers get null, not an empty list, for an unknown camp.
			return null;
		}
	}
}
