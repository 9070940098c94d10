/*
 * Static flags and values shared between MainProgram and ForPlayer, which exchange game state by
 * setting and polling these fields each frame.
 */
using UnityEngine;

public class PubStaVar{
    public static bool isDestroy = false;//不发送横杆销毁请求
    public static bool isOver = false;//不发送游戏结束请求
    public static float Cross_pos_x;//实例横杆X轴
    public static bool isPlayerMove = false;//不允许玩家移动
    public static bool isInstantiate = false;//不发送创建实例参数请求
    public static float cross_sca_y;//缩放Y轴用于正反面
    public static bool isStart = false;//不允许游戏开始
    public static int Score = 0;//分数
    public static float highest = 0;//最高分
    public static bool isRestart = false;
}
