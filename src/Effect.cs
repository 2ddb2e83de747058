/*
 * A pooled or one-shot visual effect that counts its own lifetime while the game is not paused and
 * then dies. Init records whether the effect belongs to a pool and which sound tag to play. Reborn
 * reuses the object by resetting its timer, position and rotation and replaying that sound. Dead
 * hides a pooled effect through Sleep so Reborn can bring it back, and destroys any other effect.
 */
using UnityEngine;

public class Effect : Enity
{
    [SerializeField]
    float lifeTime;
    float count;

    public ParticleSystem[] particleSystems;

    bool isPoolSystem;

    string soundAssetDataBornTagName = "";

    protected override void Start()
    {

        base.Start();
    }

    private void OnDisable()
    {
        Dead();
    }

    public void Init(string tag, bool isPoolSystem,EnityAssetData data)
    {
        this.tagName = tag;
        this.isPoolSystem = isPoolSystem;

        //如果@出現特效  那麼在Start的時候 應該要把設定好的音效給放出來
        if (data.enityData.soundAssetData != null)
        {
            soundAssetDataBornTagName = data.enityData.soundAssetData.tag ;
        }
    }

    protected override void Update()
    {
        if(MyGame.gameStop)
        {
            return;
        }

        // Paused frames return early above, so they never add to the timer; with a lifeTime of 2
        // the effect dies on the first unpaused frame after more than 2 seconds have built up.
        if (lifeTime != -1)
        {
            count += Time.deltaTime;
            if (count > lifeTime)
            {
                this.Dead();
            }
        }




        base.Update();
    }

    public override void Dead()
    {
        if (isPoolSystem)
        {
            this.Sleep();
            return;
        }
        else
        {
            Destroy(this.gameObject);
        }


        base.Dead();

    }

    public void Reborn(Vector2 pos, Vector2 dir, Transform parentTransform = null)
    {
        isDead = false;
        this.gameObject.SetActive(true);
        count = 0;

        this.transform.position = pos;

        // A zero direction has no angle, so the effect is left unrotated.
        if(dir == Vector2.zero)
        {
            this.transform.rotation = Quaternion.identity;
        } 
        else
        {
            this.transform.rotation = Quaternion.Euler(0, 0, AngleTool.dir2DtoAngleZFlip(dir));
        }

        if (parentTransform != null)
        {
            
            this.transform.SetParent(parentTransform);
        }


        //每次復活 都嗎確保音效的出現
        if (!string.IsNullOrEmpty(soundAssetDataBornTagName))
        {
            SoundManager.m.Play(soundAssetDataBornTagName, true);

        }


    }


    public void Sleep()
    {
        isDead = true;
        this.gameObject.SetActive(false);
    }

    public void Flip(bool b)
    {
        foreach(var particle in particleSystems)
        {
            var renderer = particle.GetComponent<ParticleSystemRenderer>();
            if (b)
            {
                renderer.flip = new Vector3(1, 0, 0);
            }
            else
            {
                renderer.flip = new Vector3(0, 0, 0);
            }
            
        }
    }
}
