// Stand-in for the Alrotec XEngine: the engine runs headless on a fixed clock of 60 frames a second,
// driven by a script read from standard input, and writes its trace to standard output.
using System.Globalization;
using Alrotec.XEngine.Audio;
using Alrotec.XEngine.Input;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Physics;
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Scene;
using Alrotec.XEngine.Screen;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Alrotec.XEngine
{
    public class Engine
    {
        #region Delegates

        public delegate void EngineNotification();
        public delegate void LoadDelegate();

        #endregion

        #region Constants

        private const int FRAMES_PER_SECOND = 60;

        #endregion

        #region Fields

        private static Engine instance;

        private GraphicsDeviceManager graphicDeviceManager;
        private ContentManager contentManager = new ContentManager();
        private SpriteBatch spriteBatch;
        private Color clearColor = Color.Black;
        private TextWriter debugWriter = Console.Error;

        private CameraManager cameraManager = new CameraManager();
        private ShaderManager shaderManager = new ShaderManager();
        private SceneManager sceneManager = new SceneManager();
        private LogicManager logicManager = new LogicManager();
        private ScreenManager screenManager = new ScreenManager();
        private InputManager inputManager = new InputManager();
        private AudioManager audioManager = new AudioManager();
        private PhysicsManager physicsManager = new PhysicsManager();
        private PostProcessorManager postProcessorManager = new PostProcessorManager();

        private bool running;
        private int frameCount;
        private ScriptPad[] scriptPads = new ScriptPad[4];

        #endregion

        #region Events

        public event EngineNotification OnBeforeInitialize;
        public event EngineNotification OnAfterInitialize;
        public event LoadDelegate OnLoadTick;

        #endregion

        #region Properties

        public static Engine Instance
        {
            get
            {
                if (instance == null)
                    instance = new Engine();
                return instance;
            }
        }

        public GraphicsDeviceManager GraphicDeviceManager
        {
            get { return graphicDeviceManager; }
        }

        /// <summary>
        /// The content manager that forms and entities are loaded with (see LoadManagers).
        /// </summary>
        public ContentManager ContentManager
        {
            get { return contentManager; }
        }

        public Color ClearColor
        {
            get { return clearColor; }
            set { clearColor = value; }
        }

        public TextWriter DebugWriter
        {
            get { return debugWriter; }
        }

        public CameraManager CameraManager
        {
            get { return cameraManager; }
        }

        public ShaderManager ShaderManager
        {
            get { return shaderManager; }
        }

        public SceneManager SceneManager
        {
            get { return sceneManager; }
        }

        public LogicManager LogicManager
        {
            get { return logicManager; }
        }

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
        }

        public InputManager InputManger
        {
            get { return inputManager; }
        }

        public AudioManager AudioManager
        {
            get { return audioManager; }
        }

        public PhysicsManager PhysicsManager
        {
            get { return physicsManager; }
        }

        public PostProcessorManager PostProcessorManager
        {
            get { return postProcessorManager; }
        }

        #endregion

        #region Constructor

        private Engine()
        {
            graphicDeviceManager = new GraphicsDeviceManager();
            spriteBatch = new SpriteBatch(graphicDeviceManager.GraphicsDevice);
            GamePad.Reset();
            for (int i = 0; i < 4; i++)
                scriptPads[i] = new ScriptPad((PlayerIndex)i);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the game and runs the script of standard input until it ends or Stop is called;
        /// the next run starts with a new engine.
        /// </summary>
        public void Run()
        {
            try
            {
                running = true;
                if (OnBeforeInitialize != null)
                    OnBeforeInitialize();
                if (OnAfterInitialize != null)
                    OnAfterInitialize();

                string line;
                while (running && (line = Console.In.ReadLine()) != null)
                    runCommand(line.Trim());
            }
            finally
            {
                instance = null;
            }
        }

        public void Stop()
        {
            running = false;
        }

        /// <summary>
        /// Sets the content manager that forms and entities are loaded with.
        /// </summary>
        public void LoadManagers(ContentManager contentManager)
        {
            this.contentManager = contentManager;
        }

        /// <summary>
        /// Raised by the logic manager on each load, so that a loading screen can render.
        /// </summary>
        internal void LoadTick()
        {
            if (OnLoadTick != null)
                OnLoadTick();
        }

        private void runCommand(string line)
        {
            string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;
            try
            {
                switch (words[0])
                {
                    case "wait":
                        int frames = (int)Math.Round(parse(words[1]) * FRAMES_PER_SECOND);
                        for (int i = 0; i < frames && running; i++)
                            runFrame();
                        return;
                    case "press":
                    case "release":
                        pad(words[1]).SetButton(Enum.Parse<Buttons>(words[2]), words[0] == "press");
                        return;
                    case "tap":
                        ScriptPad tapped = pad(words[1]);
                        Buttons button = Enum.Parse<Buttons>(words[2]);
                        tapped.SetButton(button, true);
                        runFrame();
                        tapped.SetButton(button, false);
                        runFrame();
                        return;
                    case "stick":
                        pad(words[1]).SetStick(side(words[2]), new Vector2(parse(words[3]), parse(words[4])));
                        return;
                    case "trigger":
                        pad(words[1]).SetTrigger(side(words[2]), parse(words[3]));
                        return;
                    case "show":
                        show();
                        return;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
            }
            Console.Out.WriteLine("error: " + line);
        }

        private ScriptPad pad(string number)
        {
            return scriptPads[int.Parse(number, CultureInfo.InvariantCulture) - 1];
        }

        private static bool side(string name)
        {
            if (name != "left" && name != "right")
                throw new ArgumentException(name);
            return name == "left";
        }

        private static float parse(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs one frame: pads, form keys, logic, physics, forms and render.
        /// </summary>
        private void runFrame()
        {
            float elapsedTime = 1.0f / FRAMES_PER_SECOND;
            frameCount++;

            inputManager.Update(elapsedTime);
            screenManager.HandleKeys();
            logicManager.Update(elapsedTime);
            physicsManager.Update(elapsedTime);
            screenManager.Update(elapsedTime);
            render();
        }

        private void render()
        {
            GraphicsDevice device = graphicDeviceManager.GraphicsDevice;
            device.Clear(clearColor);
            postProcessorManager.BeginScene(device);
            sceneManager.Render(device);
            postProcessorManager.EndScene(device);
            spriteBatch.Begin();
            screenManager.Render(device, spriteBatch);
            spriteBatch.End();
            device.Present();
        }

        private void show()
        {
            Console.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "frame {0:0.00}", (float)frameCount / FRAMES_PER_SECOND));
            foreach (string drawn in graphicDeviceManager.GraphicsDevice.DrawLog)
                Console.Out.WriteLine(drawn);
            sceneManager.Show(Console.Out);
        }

        #endregion

        #region Script pads

        /// <summary>
        /// What the script holds on one pad.
        /// </summary>
        private class ScriptPad
        {
            private PlayerIndex index;
            private HashSet<Buttons> buttons = new HashSet<Buttons>();
            private Vector2 leftStick;
            private Vector2 rightStick;
            private float leftTrigger;
            private float rightTrigger;

            public ScriptPad(PlayerIndex index)
            {
                this.index = index;
            }

            public void SetButton(Buttons button, bool pressed)
            {
                if (pressed)
                    buttons.Add(button);
                else
                    buttons.Remove(button);
                apply();
            }

            public void SetStick(bool left, Vector2 value)
            {
                if (left)
                    leftStick = value;
                else
                    rightStick = value;
                apply();
            }

            public void SetTrigger(bool left, float value)
            {
                if (left)
                    leftTrigger = value;
                else
                    rightTrigger = value;
                apply();
            }

            private void apply()
            {
                GamePad.SetState(index, new GamePadState(leftStick, rightStick, leftTrigger, rightTrigger, buttons.ToArray()));
            }
        }

        #endregion
    }
}
