/*
 * Loads two lists of regular-expression patterns from text resources, one for chat and one for
 * nicknames, and tests or masks strings against them. The lazily created singleton loads both
 * lists once in its constructor. Nickname checks also show a warning popup on a match; chat checks
 * only report, and Replace masks chat-pattern matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

public class WordFilterManager
{
    private static WordFilterManager _instance;


    private List<string> _nickNameRepxs;
    private List<string> _chatRepxs;

    	//시작
	public WordFilterManager()
	{
        LoadWordsRepx();
    }

    public static WordFilterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WordFilterManager();
            }
            return _instance;
        }
    }

    public void LoadWordsRepx()
    {
        TextAsset text = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(980004) as TextAsset;
        // If the resource is missing or empty the list stays null, and every matching method then
        // treats it as having no patterns.
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            _chatRepxs = CreateList(text.text);
        }

        TextAsset text1 = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(980005) as TextAsset;
        if (text1 != null && !string.IsNullOrEmpty(text1.text))
        {
            _nickNameRepxs = CreateList(text1.text);  
        }
    }

    private List<string> CreateList(string str)
    {
        if (string.IsNullOrEmpty(str))
            return null;
        // Line feeds are dropped before splitting on carriage returns, so "a\r\nb\r\n" becomes
        // "a\rb\r", splits into "a", "b" and "", and yields [a, b] once the empty entry is
        // skipped.
        str = str.Replace("\n", string.Empty);
        string[] strings = str.Split(Convert.ToChar("\r"));
        List < string > strList = new List<string>();
        for (int i = 0; i < strings.Length; i++)
		{
            // Duplicate lines are kept only once, and empty ones are dropped.
            if (!string.IsNullOrEmpty(strings[i]) && !strList.Contains(strings[i]))
            {
                strList.Add(strings[i]); 
            }
        }
        return strList;
    }

    public bool IsNickNameMatch(string str)
    {
        if (_nickNameRepxs != null)
        {
            int index = 0;
            int count = _nickNameRepxs.Count;
            while (index < count)
            {
                // A new Regex is built for each pattern on every call, and the loop stops at the
                // first match, so at most one warning is shown.
                Regex regex = new Regex(_nickNameRepxs[index]);
                if (regex.IsMatch(str))
                {
                    UISystemFadeOutPopUp.Warning(920860103);
                    return true;  //단어가 걸림
                }
                index++;
            };
        }
        return false;
    }

    public bool IsChatWordMatch(string str)
    {
        if (_chatRepxs != null)
        {
            int index = 0;
            int count = _chatRepxs.Count;
            while (index < count)
            {
                Regex regex = new Regex(_chatRepxs[index]);
                if (regex.IsMatch(str))
                {
                    return true;  //단어가 걸림
                }
                index++;
            };
        }
        return false;
    }

    public string Replace(string str)
    {
        if (_chatRepxs == null)
        {
            return str;
        }

        int index = 0;
        int count = _chatRepxs.Count;

        while (index < count)
        {
            // Each match becomes a single "*" whatever its length, so pattern "bad" turns "so bad"
            // into "so *", and later patterns run on the already-masked text.
            str = Regex.Replace(str, _chatRepxs[index], "*");
             index++;
        }
        ;

        return str;
    }

}
