using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class HubStoreTests
    {
        readonly ITestOutputHelper o;
        public HubStoreTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Scratch()
        {
            GameManager gm = TestGame.Start();
            var errs = new List<string>();
            Application.logMessageReceived += (c, s, t) => { if (t != LogType.Log) errs.Add(t + ": " + c); };
            Engine.RunUntil(() => gm.IsGameManagerInit, 300);
            GameItemData item = DataManager.gameConfig.GetItemData("TG_Game");
            foreach (string ab in item.ABNames)
            {
                string to = Application.persistentDataPath + "/DownRes/" + ab;
                Directory.CreateDirectory(to);
                foreach (string f in Directory.GetFiles(Application.streamingAssetsPath + "/" + ab)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            }
            DataManager.SaveSetting("TeGong1.2", "TeGong1.2");
            TG_Game.Instance.StartGame(gm, item, true);
            bool ok = Engine.RunUntil(() => Game02.UIRoot.Instance != null, 600);
            Engine.RunFrames(60);
            Guide g = Game02.UIRoot.Instance.m_Guide;
            o.WriteLine($"ok {ok} type {DataManager.GameType} guide {g != null} active {g.gameObject.activeSelf} pos {g.transform.position} size {((RectTransform)g.transform).sizeDelta} finger {g.m_FingerTrans != null}");
            o.WriteLine(" screen " + Screen.width + "x" + Screen.height);
            // a target
            var target = new GameObject("Target", typeof(RectTransform), typeof(Image), typeof(Button));
            target.transform.SetParent(g.transform.parent, false);
            target.transform.SetAsLastSibling();
            int clicks = 0;
            target.GetComponent<Button>().onClick.AddListener(() => clicks++);
            ((RectTransform)target.transform).sizeDelta = new Vector2(40, 40);
            target.transform.position = g.transform.position + new Vector3(65, 50, 0);
            bool done = false;
            g.InitClick(new Vector2(100, 50), 40, "guidT", () => done = true);
            Engine.RunSeconds(1);
            var list = new List<RaycastResult>();
            var ped = new PointerEventData(EventSystem.current); ped.position = target.transform.position;
            EventSystem.current.RaycastAll(ped, list);
            foreach (var r in list) o.WriteLine("hit " + r.gameObject.name + " parent " + r.gameObject.transform.parent?.name);
            o.WriteLine($"silder {g.GetComponent<Image>().material.GetFloat("_Silder")} finger {g.m_FingerTrans.anchoredPosition}");
            var miss = Engine.ClickAt(new Vector2(300, 300));
            o.WriteLine($"miss {miss?.name} clicks {clicks} done {done} active {g.gameObject.activeSelf}");
            var hit = Engine.ClickAt(target.transform.position);
            o.WriteLine($"clicked {hit?.name} clicks {clicks} done {done} active {g.gameObject.activeSelf} saved {Game02.GameDataManager.GetOpreationData("guidT")}");
            foreach (var e in errs) o.WriteLine(e);
            foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
        }
    }
}
