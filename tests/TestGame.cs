using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new game for one test: a seeded Random, an empty database in the test run's own data folder,
/// and the scene the example builds, driven through the example's player actions.
/// </summary>
public sealed class TestGame
{
    private static readonly StringWriter Log = new StringWriter();

    static TestGame()
    {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "TestData");
        Application.logMessageReceived += (text, stackTrace, type) => Log.WriteLine(type + " " + text);
    }

    public TestGame(int seed = 7)
    {
        PlayerLoop.Reset();
        GameNarrator.Clear();
        Log.GetStringBuilder().Clear();
        UnityEngine.Random.InitState(seed);
        MonsterDatabaseService.Clear();

        Scene = GameScene.Build();
        Host = new PlayerHost(Scene, Output);
        Host.RunToRest();
    }

    public GameScene Scene { get; }
    public PlayerHost Host { get; }
    public StringWriter Output { get; } = new StringWriter();

    public static string DatabasePath => Path.Combine(Application.dataPath, "StreamingAssets", "Monsters.json");

    public void Do(string line) => Host.Execute(line);

    public void Turn(int count = 1)
    {
        for (int i = 0; i < count; i++)
            Do("call Arbiter StartTurn");
    }

    public bool TurnUntil(Func<bool> condition, int maxTurns = 20)
    {
        for (int i = 0; i < maxTurns && !condition(); i++)
            Turn();

        return condition();
    }

    /// <summary>
    /// The value the screen shows for an object, or null when it shows nothing for it.
    /// </summary>
    public string Shown(string name)
    {
        string line = Host.Screen().FirstOrDefault(l => l.StartsWith(name + ": "));
        return line?.Substring(name.Length + 2);
    }

    /// <summary>
    /// Everything Debug has logged in this game, a line each, led by the log type.
    /// </summary>
    public string Logged => Log.ToString();

    public bool Narrated(string fragment) => GameNarrator.FullLog.Any(m => m.Text.Contains(fragment));

    public T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    public MonsterActor ActorOf(MonsterData monster) => Scene.Actors.GetActor(monster);

    /// <summary>
    /// Turn one brings a contact; it is invited and walks home over two more turns.
    /// </summary>
    public MonsterData BringMonsterHome()
    {
        Turn();
        MonsterData monster = Get<ContactBundle>("Contact1").MonsterData;
        Do("click Contact1");
        Do("call ICQ Invite");
        Turn(2);
        Assert.Equal(Vector3.one, ActorOf(monster).HomeBody.MobTransform.localScale);
        return monster;
    }

    public string PinOf(VacancyRuntime runtime)
    {
        return Scene.Addresses.First(pair => pair.Value.Vacancies.Contains(runtime.Vacancy)).Key;
    }

    /// <summary>
    /// Opens the first free vacancy's card, picks the monster at home and sends it.
    /// </summary>
    public VacancyRuntime SendToWork(MonsterData monster, string body = "HomeMob1")
    {
        VacancyRuntime runtime = Scene.Vacancies.ActiveVacancies.First(v => v.Monster == null);
        Do("click " + PinOf(runtime));
        Do("click " + body);
        Do("call Recruiter SendMonsterToWork");
        Assert.Same(monster, runtime.Monster);
        return runtime;
    }

    public VacancyRuntime StartWork()
    {
        MonsterData monster = BringMonsterHome();
        VacancyRuntime runtime = SendToWork(monster);
        Assert.True(TurnUntil(() => monster.StatusIndex == (int)MonsterStatus.Busy));
        return runtime;
    }
}
