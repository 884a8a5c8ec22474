/*
 * Unity entry-point component built on LuaClient. Awake creates the engine-side managers, runs the
 * base Lua start-up, then binds services in a ServiceContainer, sorts them into per-callback lists
 * and initialises them. Update, FixedUpdate and LateUpdate run those lists each frame. Destroy
 * uninitialises the services in reverse order and disposes the managers, and the beQuit flag means
 * only one of OnDestroy and OnApplicationQuit triggers it. The Lua load-finished step is held back
 * until AssetFileMgr has its manifest, and the static helpers route coroutines through the current
 * LuaClient instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using SimpleSQL;
using System;

public class Client : LuaClient {
    [SerializeField]
    public bool GameTestScence = false;

    /// <summary>
    /// Returns false when no LuaClient instance exists. Otherwise it reads GameTestScence, and the
    /// cast expects that instance to be a Client.
    /// </summary>
    public static bool IsTestScence {
        get {
            if (Client.Instance == null)
                return false;

            Client inst = Client.Instance as Client;
            return inst.GameTestScence;
        }
    }

    public SimpleSQLManager sqlite;
    ConsoleMgr conMgr;
    bool beQuit = false;
	Timer timer;

	SoundMgr soundMgr;
	AssetFileMgr fileMgr;
	SqliteMgr sqliteMgr;
	SceneMgr sceneMgr;
    Logger logger;
	InputManager inputMgr;
	DataCenter dataCenter;
    LevelSys levelSys;
    ActorFactory actorFactory;
    LevelActorMgr levelActorMgr;
    AISystem aiSystem;
    HallSys hallSys;
    SdkSys sdkSys;
	//全局的UI管理
	UIManager uiMgr;

	protected override LuaFileUtils InitLoader() {
		return new LuaResLoader();
	}

	public string m_crcValue = string.Empty;

	#region 引擎启动顺序控制代码
	
			private IList<IInitializeable> _orderedInitializeableList = new List<IInitializeable>();
			private IList<IUpdateable> _orderedUpdateableList = new List<IUpdateable>();
			private IList<ILateUpdateable> _orderedLateUpdateableList = new List<ILateUpdateable>();
			private IList<IFixedUpdateable> _orderedFixedUpdateableList = new List<IFixedUpdateable>();
			
			private ServiceContainer _serviceContainer = new ServiceContainer();
			
			private List<Type> _inializeablesOrder = new List<Type>();
			private List<Type> _updateablesOrder = new List<Type>();
			private List<Type> _lateupdateablesOrder = new List<Type>();
			private List<Type> _fixedupdateablesOrder = new List<Type>();

	#endregion 引擎启动顺序控制代码

    

    void Awake() {

        // Any previous client is destroyed before this one becomes LuaClient.Instance, so the new
        // instance replaces it.
        if (LuaClient.Instance != null)
        {
			LuaClient.Instance.Destroy();
        }
        Debugger.Log("SDK Init");
        sdkSys = new SdkSys();
        Debugger.Log("Client awake");
        LuaClient.Instance = this;
            
            Application.targetFrameRate = 60;
		CVarTable.Start();
		GameVar.Start();
        logger = new Logger();
        logger.Start();
		uiMgr = new UIManager();

		conMgr = new ConsoleMgr();
        // The console manager has to exist before it is handed to the logger as its command
        // target.
        logger.cmd = conMgr;
        Debugger.useLog = true;
        timer = new Timer();
        dataCenter = new DataCenter();
		soundMgr = new SoundMgr();
		// Constructing the file manager starts its manifest coroutine on this component right
		// away.
		fileMgr = new AssetFileMgr(this);
		sqliteMgr = new SqliteMgr(sqlite);
		inputMgr = new InputManager();
		DataStatistics.Instance.Init();
		TaskMgr.Instance.Init();
        base.Awake();

		sceneMgr = new SceneMgr(this);
		GamepadInputManager.Create();
        
        hallSys = new HallSys();
        levelSys = new LevelSys();
        actorFactory = new ActorFactory();
        levelActorMgr = LevelActorMgr.Instance;
        aiSystem = new AISystem();
        DontDestroyOnLoad(gameObject);
		
		// Services are bound and initialised last, because CreateAllService binds the levelSys and
		// levelActorMgr fields assigned just above.
		DoCreate();
	}

	void Start() {
		soundMgr.Init(transform);
	}

	protected override void OnLoadFinished()  {
        StartCoroutine(CoLoadFinished());
    }

    IEnumerator CoLoadFinished() {
        // Polls once per frame and passes the load-finished step to the base class only after the
        // asset manager has loaded its manifest.
        while (!fileMgr.IsReady) {
            yield return null;
        }
        base.OnLoadFinished();
    }
	
	#region Client启动顺序控制代码

        private void DoCreate()
        {
            CreateAllService();
            //该方式控制流程执行
            SortServiceInOrder(_inializeablesOrder, ref _orderedInitializeableList);
            SortServiceInOrder(_updateablesOrder, ref _orderedUpdateableList);
            SortServiceInOrder(_lateupdateablesOrder, ref _orderedLateUpdateableList);
            SortServiceInOrder(_fixedupdateablesOrder, ref _orderedFixedUpdateableList);
            
            for (int index = 0; index < _orderedInitializeableList.Count; index++)
            {
                _orderedInitializeableList[index].Initialize();
            }
        }

        private void CreateAllService()
        {
            IServiceLocator serviceLocator = _serviceContainer;
            // GameInit is bound first and is meant to hold position 0 of the initialisation order.
            serviceLocator.BindService<GameInit>(new GameInit());//in of order #0
            serviceLocator.BindService<LevelSys>(levelSys);
            serviceLocator.BindService<LevelActorMgr>(levelActorMgr);
        }

        void Update()
		{
			conMgr.Update();
			timer.Update();
			inputMgr.Update();

			// Ordered updateables run after the console, timer and input have updated for this
			// frame, and before Messenger and the SDK.
			for (int i = 0; i < _orderedUpdateableList.Count; i++)
			{
				_orderedUpdateableList[i].Update();
			}
            Messenger.Update();
            sdkSys.Update();
        }

		void FixedUpdate() 
		{
			for(int i = 0; i < _orderedFixedUpdateableList.Count; i++)
			{
				_orderedFixedUpdateableList[i].FixedUpdate();
			}
		}

		void LateUpdate() 
		{
			for(int i = 0; i < _orderedLateUpdateableList.Count; i++)
			{
				_orderedLateUpdateableList[i].LateUpdate();
			}
		}

		public static UnityEngine.Coroutine StartMonoCoroutine(System.Collections.IEnumerator routine)
		{
			// Returns null and starts nothing without a LuaClient instance. Unity's bool
			// conversion also treats a destroyed instance as absent.
			if(LuaClient.Instance)
				return LuaClient.Instance.StartCoroutine(routine);

			return null;
		}

		public static void StopMonoCoroutine(System.Collections.IEnumerator routine)
		{
			if (LuaClient.Instance)
				LuaClient.Instance.StopCoroutine(routine);
		}

		public static void StopMonoCoroutine(string modleName)
		{
			if (LuaClient.Instance)
				LuaClient.Instance.StopCoroutine(modleName);
		}

		public static void StopMonoCoroutine(UnityEngine.Coroutine con)
		{
			if (LuaClient.Instance)
				LuaClient.Instance.StopCoroutine(con);
		}

        private void SortServiceInOrder<T>(IList<Type> orderList, ref IList<T> resList) where T : class
        {
            // Types in the explicit order list come first, and each must resolve to a service that
            // implements T or an exception names the type. Every other container service
            // implementing T is then appended once. Example: order list [B] with services A, B, C
            // in that container order, all implementing T, gives [B, A, C].
            resList.Clear();
            foreach (Type type in orderList)
            {
                T value = _serviceContainer.GetService(type) as T;
                if (value != null)
                {
                    resList.Add(value);
                }
                else
                {
                    throw new Exception(string.Format("TypeError in specified service order list: {0} is not of type {1}", type, typeof(T)));
                }
            }

            foreach (object service in _serviceContainer.AllServices)
            {
                T v = service as T;
                if (v != null && !resList.Contains(v))
                {
                    resList.Add(v);
                }
            }
        }
	#endregion Client启动顺序控制代码
	
    public override void Destroy() {
         // Set first, so that when Destroy(gameObject) later triggers OnDestroy, or the
         // application quits, Destroy does not run a second time.
         beQuit = true;
         // Services are uninitialised in reverse order of initialisation, and an exception from
         // one is swallowed so the remaining ones still run.
         for (int index = _orderedInitializeableList.Count - 1; index >= 0; index--)
         {
             try
             {
                 _orderedInitializeableList[index].UnInitialize();
             }
             catch (Exception)
             {
             }
         }

         _orderedInitializeableList = null;
         _orderedUpdateableList = null;
         _orderedLateUpdateableList = null;
         _orderedFixedUpdateableList = null;
         _serviceContainer = null;

        sqlite = null;
        levelSys.Dispose();
        hallSys.Dispose();
        levelActorMgr.UnInitialize();
        inputMgr.Dispose();
        timer.Dispose();
        sceneMgr.Dispose();
		uiMgr.Dispose();
        // The base teardown runs between two groups: gameplay, scene and UI systems are disposed
        // before it, and sound, data, logging and asset managers after it.
        base.Destroy();
		
        soundMgr.Dispose();
        sqliteMgr.Dispose();
		CVarTable.Destroy();
		GameVar.Destroy();
        logger.cmd = null;
        conMgr.Destroy();
        // Unloads every open bundle and clears AssetFileMgr.Instance, which makes pending asset
        // callbacks skip themselves.
        fileMgr.Dispose();
        logger.Dispose();
        dataCenter.Dispose();
        aiSystem.Dispose();
        actorFactory.UnInitialize();

        StopAllCoroutines();

		Destroy(gameObject);
        Debugger.Log("Sdk Destory");
        sdkSys.Dispose();
    }

	protected void OnLevelWasLoaded(int level) {
		// Passes the Lua OnLevelWasLoaded function fetched in StartMain to the scene manager.
		sceneMgr.OnLevelWasLoaded(level, levelLoaded);
	}

	protected override void StartMain() {
		luaState.DoFile("Main.lua");

		// Looked up only after Main.lua has run, so that script must define the function.
		levelLoaded = luaState.GetFunction("OnLevelWasLoaded", true);
		if (!IsTestScence) // 如果在游戏开始场景可以禁用Main的初始化
			CallMain();
	}

	void OnDestroy() {
		if (!beQuit)
		{
			Debugger.Log("Client OnDestroy");
			Destroy();
		}
	}

	void OnApplicationQuit() {
		if (!beQuit)
		{
			Debugger.Log("Application quit");
			Destroy();
		}
	}

    public static Client GetInstance() {
        return (Client)LuaClient.Instance;
    }

    void OnApplicationFocus(bool isFocus) {
        if (sdkSys != null)
        {
            sdkSys.GameFocus(isFocus);
        }
    }


    void OnApplicationPause(bool paused) {
        if (luaState == null) {
            return;
        }        

        // Forwards the pause flag to a Lua OnApplicationPause function when one exists. The
        // function reference is disposed after each call.
        LuaFunction func = luaState.GetFunction("OnApplicationPause", true);
        if (func != null) {
            func.BeginPCall();
            func.Push(paused);
            func.PCall();
            func.EndPCall();   
            func.Dispose();
            func = null;
        }
    }
    public void AndroidCallBack(String param)
    {
        if (sdkSys != null)
        {
            sdkSys.CallBack(param);
        }
    }

}
