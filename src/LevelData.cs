/*
 * Bundles one level's settings: index, sound name, repeat and full flags, and the beat and design
 * text assets found by name.
 */
using UnityEngine;
public struct LevelData
{
    public LevelData(int levelIndex, string beatName,string designName,string soundName,bool isFully,bool isRepeat)
    { 
        this.index=levelIndex;
        this.beatName=beatName;
        this.designName=designName;
        // Both assets are looked up once, at construction, so the resource database on MyGame.m
        // must exist first.
        this.beatData=MyGame.m.resDataBase.GetTextSource(beatName);
        this.designData =MyGame.m.resDataBase.GetTextSource(designName);
        this.soundName=soundName;
        this.isRepeat=isRepeat;
        this.isFully=isFully;
    }
    public string beatName;
    public string designName;
    public TextAsset beatData;
    public TextAsset designData;
    public string soundName;
    public bool isRepeat;
    public bool isFully;
    public int index;
}
