/// <summary>
/// Moves the player sideways each frame while the shared move flag is set, and reacts to
/// collisions. Hitting a wall tagged Frame scores 10, reverses direction, flips the sprite and asks
/// MainProgram, through PubStaVar flags, to replace the crosses on the opposite side. Touching a
/// Cross ends the game and stops movement.
/// </summary>
public class ForPlayer : UnityEngine.MonoBehaviour {
    private float player_speed_x;
    public UnityEngine.AudioClip auC;
    public UnityEngine.AudioClip auC_Deat;
    public UnityEngine.AudioSource auS;

	void Start () {
        player_speed_x = -0.05f;
	}
	
	void Update () {
        if (PubStaVar.isRestart)
        {
            // After a restart the speed is held at its starting value every frame until starting a
            // game clears isRestart.
            player_speed_x = -0.05f;
        }
        PlayerMove();
    }
    //让玩家移动
    private void PlayerMove()
    {
        if (PubStaVar.isPlayerMove)
        {
            // Translate moves a fixed 0.05 units per frame, so the distance covered per second
            // follows the frame rate.
            this.gameObject.transform.Translate(player_speed_x, 0f, 0f);
        }
    }

    //碰撞检测
    private void OnCollisionEnter(UnityEngine.Collision co)
    {
        if (PubStaVar.isStart == true)
        {
            if (co.gameObject.tag == "Frame")
            {
                PubStaVar.Score += 10;
                //播放声音
                if(!auS.isPlaying)
                auS.PlayOneShot(auC);
                player_speed_x = -player_speed_x;//改变速度
                if (co.gameObject.name == "Left")
                {
                    this.gameObject.transform.localScale = new UnityEngine.Vector3(-1f, 1f, 1f);
                    // Hitting Left sends the next crosses to x = 3 with y scale 1; hitting Right
                    // mirrors this with -3 and -1.
                    PubStaVar.Cross_pos_x = 3f;
                    PubStaVar.cross_sca_y = 1f;
                    PubStaVar.isDestroy = true;
                    PubStaVar.isInstantiate = true;
                }
                else if (co.gameObject.name == "Right")
                {
                    this.gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                    PubStaVar.Cross_pos_x = -3f;
                    PubStaVar.cross_sca_y = -1f;
                    PubStaVar.isDestroy = true;
                    PubStaVar.isInstantiate = true;
                }
            }
            else if (co.gameObject.tag == "Cross")
            {
                //播放失败声音
                if(!auS.isPlaying)
                auS.PlayOneShot(auC_Deat);
                PubStaVar.isOver = true;//游戏结束
                PubStaVar.isPlayerMove = false;
                PubStaVar.isStart = false;
                player_speed_x = 0f;
            }
        }
    }
}
