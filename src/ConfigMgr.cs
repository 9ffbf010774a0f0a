/*
 * Loads JSON config tables once into static int-keyed dictionaries and serves lookups by key.
 * LoadAll passes each table to LoadCfg, which reads the text asset through the resource loader,
 * and then to ParseCfg, which expects a JSON array of objects that each carry an id. When a key is
 * absent, GetCfg and GetModelCfg log an error and return default(T), which is null for class rows.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class ConfigMgr
{
    public static ConfigMgr Instance = new ConfigMgr();

    bool m_isLoad;


    // **************** 数据

    public static Dictionary<int, ModelCfg> ModelCfgMap = new Dictionary<int, ModelCfg>();  // map数据
    private void Init()
    {

    }

    /* 全部数据 */
    public void LoadAll()
    {
        // The flag is set only after every table has loaded, so if LoadCfg throws, for example on
        // a missing asset, a later call tries again.
        if(m_isLoad) 
        {
            return;
        }
        Init();
        LoadCfg<ModelCfg>("Model", ModelCfgMap);
        Log.Info("ConfigMgr.Load() Finished");
        m_isLoad = true;
    }

    private void LoadCfg<T>(string _fileName, Dictionary<int, T> _Dic)
    {
        string _jsonText = ResourcesManager.Instance.loader.LoadTextAsset_Cfg(_fileName).text;
        ParseCfg<T>(_jsonText, _Dic);
    }
    /* 解析配置文件 */
    private void ParseCfg<T>(string _jsonText, Dictionary<int, T> _Dic)
    {
        // The map is cleared first, so a parse error leaves only the rows read before the failing
        // element, and a repeated id keeps the last row.
        _Dic.Clear();
        try
        {
            JsonData json = JsonMapper.ToObject(_jsonText);
            for (int i = 0; i < json.Count; i++)
            {
                // ToString plus Trim accepts the id as a number or as a string, so "id": " 7 "
                // becomes key 7.
                int index = System.Convert.ToInt32(json[i]["id"].ToString().Trim());
                T temp = JsonMapper.ToObject<T>(json[i].ToJson());
                _Dic[index] = temp;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(_Dic.ToString() + "  ParseCfg Error, ex:" + ex.ToString());
        }
    }

    /* 取值 */
    public T GetCfg<T>(int _index, List<T> _Lst)
    {
        if (_index < _Lst.Count)
        {
            return _Lst[_index];
        }
        else
        {
            Log.Error("配置缺失, _index:" + _index + " /List:" + _Lst.Count.ToString() + " " + _Lst.ToString());
            return default(T);
        }
    }

    public T GetCfg<T>(int _key, Dictionary<int, T> _Dic)
    {
        if (_Dic.ContainsKey(_key))
        {
            return _Dic[_key];
        }
        else
        {
            Log.Error("配置缺失, _key:" + _key + " /Dictionary:" + _Dic.ToString());
            return default(T);
        }
    }

    // ***********************  接口分割线 ************************


    public ModelCfg GetModelCfg(int _id)
    {
        return GetCfg<ModelCfg>(_id, ModelCfgMap);
    }


}
