using System;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

// Tests that need a signed-in player: the persistent managers and a local answer to userInitialise.
public abstract class SignedInTest : GameTest
{
    // The persistent managers in boot order, then sign-in with the stored token until the save is
    // loaded. In the editor, so that a new player is not sent straight into the first bootcamp challenge.
    protected void StartAndSignIn()
    {
        Environment.SetEnvironmentVariable("GAME_EDITOR", "1");
        Spawn<HakitsuManager>("HakitsuManager");
        Spawn<TextManager>("TextManager");
        Spawn<WebTestHarness>("WebTestHarness");
        Spawn<WeaponManager>("WeaponManager");
        Spawn<NotificationsManager>("NotificationsManager");
        Spawn<AuthenticationManager>("AuthenticationManager");
        Spawn<IapManager>("IapManager");
        Spawn<PurchaseManager>("PurchaseManager");
        Spawn<PlayerManager>("PlayerManager");
        EngineLoop.RunFrame();
        AuthenticationManager.Get.Authenticate();
        for (int i = 0; i < 500 && PlayerManager.Get.CurrentSaveData == null; i++)
        {
            EngineLoop.RunFrame();
            Thread.Sleep(2);
        }
        Assert.NotNull(PlayerManager.Get.CurrentSaveData);
    }

    // Answers userInitialise for whoever signs in, on this machine.
    protected sealed class UserInitialiseServer : IDisposable
    {
        private readonly HttpListener mListener = new HttpListener();
        public string LastBody;

        public UserInitialiseServer()
        {
            int port = new System.Random().Next(20000, 40000);
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            mListener.Start();
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", "gamecenter.example=127.0.0.1:" + port);
            mListener.BeginGetContext(Answer, null);
        }

        private void Answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try { context = mListener.EndGetContext(result); } catch (Exception) { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            LastBody = body;
            var response = new UserInitialiseResponse { CalletorId = "C1", Username = "Ada", SecurityToken = "T1" };
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(Serialization.ObjectToString(response));
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            mListener.BeginGetContext(Answer, null);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", null);
            mListener.Close();
        }
    }
}
