/// <summary>
/// Row of the Model table. ConfigMgr parses it with LitJson and keys ModelCfgMap by id, so field
/// names must match the JSON keys. Each action, from enter to leave, has a name string and an audio
/// string, and the attacks and casts also carry an integer effect delay.
/// </summary>
public class ModelCfg
{
    public int id;
    public string name;
    public int scale;
    public int sizeW;
    public int sizeH;
    public int flipX;
    public int offsetX;
    public int offsetY;
    // 出场 光效可能停止循环
    public string enter;
    public string enterAudio;
    // 待机
    public string idle;
    // 走
    public string walk;
    public string walkAudio;
    // 攻击1
    public string attack1;
    public string attack1Audio;
    public int attack1EfxDelay;
    // 攻击2
    public string attack2;
    public string attack2Audio;
    public int attack2EfxDelay;
    // 技能1
    public string cast1;
    public string cast1Audio;
    public int cast1EfxDelay;
    // 技能2
    public string cast2;
    public string cast2Audio;
    public int cast2EfxDelay;
    // 技能3
    public string cast3;
    public string cast3Audio;
    public int cast3EfxDelay;
    // 伤害
    public string hurt;
    public string hurtAudio;
    // 死亡
    public string death;
    public string deathAudio;
    // 撤退 可能加滤镜 淡化
    public string leave;
    public string leaveAudio;
    public string desc;

}
