// 例子：做 Unity 播放器的那一份，搭场景中的物体，跑帧，执行输入的命令
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in its constructor the objects the MainProgram script looks up, then drives them one
/// command at a time: Step clicks a button, presses a key, sends a message or waits, runs frames,
/// and returns the line State formats.
/// </summary>
public class Game
{
    //按钮的命令词，顺序与 MainProgram.buttons 相同
    public static readonly string[] Words = { "return", "shop", "exit-yes", "exit-no", "prompt-no", "again", "shop-close", "buy1", "buy11", "buy120", "buy245", "buy500", "buy760", "buy1025", "tap", "buy1300", "buy1580", "buy2000", "buy2700", "buy4100", "next" };
    public MainProgram main;
    GameObject player;
    /// <summary>
    /// The eight panels in a fixed order; State lists the active ones in that order, so a fresh
    /// game shows startT,BJ_Button,One.
    /// </summary>
    GameObject[] panels;

    public Game()
    {
        // Empties the shared scene so a second Game, such as a test relaunch, does not find the
        // objects of the first.
        Host.Clear();
        Time.deltaTime = 1f / 60f;
        main = new GameObject("Main").AddComponent<MainProgram>();
        panels = new GameObject[] { main.startT = new GameObject("startT"), main.BJ_Button = new GameObject("BJ_Button"), main.OverT = new GameObject("OverT"), main.storeT = new GameObject("storeT"), main.ExitT = new GameObject("ExitT"), main.PromptT = new GameObject("PromptT"), main.One = new GameObject("One"), main.Two = new GameObject("Two") };
        foreach (GameObject p in panels)
            p.SetActive(p == main.startT || p == main.BJ_Button || p == main.One);
        main.CrossS = new GameObject("CrossS");
        main.buttons = new Button[Words.Length];
        for (int i = 0; i < Words.Length; i++)
        {
            // Index 14 is tap: its button sits on the BJ_Button panel itself rather than on an
            // object of its own.
            GameObject b = i == 14 ? main.BJ_Button : new GameObject(Words[i]);
            main.buttons[i] = b.AddComponent<Button>();
            b.AddComponent<Image>();
        }
        main.Success = NewText("Success");
        main.Grade = NewText("Grade");
        main.highest_Start = NewText("highest_Start");
        main.highest_Over = NewText("highest_Over");
        main.Grade_over = NewText("Grade_over");
        main.Hortation = NewText("Hortation");
        main.manualT = NewText("manualT");
        main.jia = NewText("jia");
        main.NextT = NewText("NextT");
        main.NextT.text = "下一页";
        //横杆模板像预制体一样不在场上
        main.Cross = new GameObject("Cross");
        main.Cross.tag = "Cross";
        // Inactive, so FindGameObjectsWithTag("Cross") skips it and State lists only the placed
        // copies, which take over its tag.
        main.Cross.SetActive(false);
        main.player = player = new GameObject("Player");
        player.AddComponent<Rigidbody>().useGravity = false;
        ForPlayer fp = player.AddComponent<ForPlayer>();
        fp.auS = player.AddComponent<AudioSource>();
        fp.auC = new AudioClip { name = "wall" };
        fp.auC_Deat = new AudioClip { name = "death" };
        player.transform.position = new Vector3(0f, 1.65f, 0f);
        new GameObject("Left").tag = "Frame";
        new GameObject("Right").tag = "Frame";
        // Awake reaches every active object before any Start, then one frame runs, so the launch
        // state already shows restored values.
        Host.Send("Awake");
        Host.Send("Start");
        Host.Frame();//第一帧
    }

    static Text NewText(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    //执行一条命令，跑帧，返回状态行
    public string Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string word = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : "";
        // Stays 0.1 s for every command but wait, whose argument replaces it; a wait whose
        // argument does not parse in invariant culture is an unknown command and runs no frames.
        float seconds = 0.1f;
        int i = Array.IndexOf(Words, word);
        // Cleared so sound= reports only a clip played during this command.
        player.GetComponent<AudioSource>().played = null;
        if (i >= 0)
            main.buttons[i].onClick.Invoke();
        else if (word == "escape")
            Host.Press(KeyCode.Escape);
        else if (word == "pause")
            Host.Send("OnApplicationPause", true);//切到后台
        else if (word == "hit")
        {
            //代替物理引擎的碰撞
            GameObject other = arg == "Cross" ? GameObject.FindGameObjectsWithTag("Cross").FirstOrDefault() : GameObject.Find(arg);
            // hit Cross takes the first active crossbar; any other name needs an active object of
            // that name, and when none exists the frames still run without a collision.
            if (other != null)
                player.SendMessage("OnCollisionEnter", new Collision(other));
        }
        else if (!(word == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            return "unknown command: " + line;
        // At the fixed 60 frames per second, Round(0.1 × 60) = 6 frames per plain command and 90
        // for wait 1.5; the loop stops once Application.Quit has set Host.quit.
        for (int f = 0; f < Math.Round(seconds * 60f) && !Host.quit; f++)
            Host.Frame();
        return State();
    }

    public string State()
    {
        AudioClip sound = player.GetComponent<AudioSource>().played;
        Rigidbody body = player.rigidbody;
        // crossbars gives x:y:scale.y per bar, player gives x:scale.x:velocity.y:gravity, and grey
        // names the command words whose button image is grey.
        return "shown=" + string.Join(",", panels.Where(p => p.activeSelf).Select(p => p.name))
            + " score=" + main.Grade.text + " highest=" + main.highest_Start.text + " energy=" + main.manualT.text
            + " timer=" + main.Hortation.text + " jia=" + main.jia.text + " success=" + main.Success.text + " next=" + main.NextT.text
            + " crossbars=" + string.Join(",", GameObject.FindGameObjectsWithTag("Cross").Select(c => N(c.transform.position.x) + ":" + N(c.transform.position.y) + ":" + N(c.transform.localScale.y)))
            + " player=" + N(player.transform.position.x) + ":" + N(player.transform.localScale.x) + ":" + N(body.velocity.y) + ":" + (body.useGravity ? "on" : "off")
            + " sound=" + (sound == null ? "" : sound.name)
            + " grey=" + string.Join(",", Words.Where((w, k) => main.buttons[k].GetComponent<Image>().color.Equals(Color.grey)));
    }

    static string N(float value)
    {
        // Two decimals, no trailing zeros, invariant culture: 3.0 gives 3 and -0.3 gives -0.3; a
        // result of -0 is swapped for 0 so it prints as 0, not -0.
        float rounded = (float)Math.Round(value, 2);
        return (rounded == 0f ? 0f : rounded).ToString("0.##", CultureInfo.InvariantCulture);
    }

    public static void Main()
    {
        Game game = new Game();
        Console.WriteLine(game.State());
        string line;
        // One state line per input line until input ends or a command quits the game.
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(game.Step(line));
    }
}
