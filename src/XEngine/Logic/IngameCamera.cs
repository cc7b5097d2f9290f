/*
 * Moves the active camera and the shadow light each update based on the state of the match. When
 * no logic object named "Ball" exists, the camera either orbits the table or holds a fixed view,
 * depending on EnableRotation. When there is a ball, the eye height and look-at point follow the
 * ball's position. OnInitialize must run first, since it sets the shadow light that OnUpdate uses,
 * along with the second light and the ambient colour.
 */
using System;
using Alrotec.XEngine;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Rendering;
using Microsoft.Xna.Framework;

namespace Alrotec.XtremeTableSoccer.Logic
{
    public class IngameCamera : LogicNode
    {
        Camera camera;
        Light shadowLight;
        Light normalLight;

        /// <summary>
        /// Eye height used for the fixed view. While a ball exists, its absolute Z is subtracted
        /// from this height.
        /// </summary>
        float baseHeight = 160;

        /// <summary>
        /// Starting offsets for the orbit. Each one is rotated about the Y axis by camTime.
        /// </summary>
        Vector3 camPos = new Vector3(0, 75, 25);
        Vector3 lightPos = new Vector3(0, 225, 75);

        /// <summary>
        /// Orbit angle in radians. It keeps building up and is never reset.
        /// </summary>
        float camTime = 0;

        bool enableRotation;
        public bool EnableRotation
        {
            get { return enableRotation; }
            set { enableRotation = value; }
        }

        #region Inherited methods

        protected override void OnInitialize()
        {
            base.UpdateRequired = true; 
            
            camera = Engine.Instance.CameraManager.ActiveCamera;
            camera.LookAt(new Vector3(-50, baseHeight, 0), new Vector3(0, 65, 0), Vector3.UnitY);
            Engine.Instance.ShaderManager.AmbientColor = new Vector4(0, 0, 0, 0);
            // The true flag is passed only for the light that OnUpdate moves along with the
            // camera.
            shadowLight = Engine.Instance.SceneManager.CreateLight("default", true);
            shadowLight.DiffuseColor = new Vector4(0.9f, 0.9f, 0.9f, 1f);
            shadowLight.SpecularColor = new Vector4(0.5f, 0.5f, 0.5f, 1f);

            normalLight = Engine.Instance.SceneManager.CreateLight("normal", false);
            normalLight.DiffuseColor = new Vector4(0.9f, 0.9f, 0.9f, 1f);
            normalLight.SpecularColor = new Vector4(0.5f, 0.5f, 0.5f, 1f);

            shadowLight.LookAt(new Vector3(0, 260, 0.1f), new Vector3(0, 65, 0), Vector3.UnitY);
            normalLight.LookAt(new Vector3(-1000, 4000, 500), new Vector3(0, 65, 500), Vector3.UnitY);
        }

        public override void OnDestroy()
        {
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            Ball ball = (Ball)Alrotec.XEngine.Engine.Instance.LogicManager.GetLogicObject("Ball");

            Camera camera = Engine.Instance.CameraManager.ActiveCamera;

            if (ball == null)
            {
                if (enableRotation)
                {
                    // Each call adds 0.55 times elapsedTime to the angle, for example 0.011
                    // radians when elapsedTime is 0.02. The camera and the light are turned by the
                    // same angle, so the light keeps its position relative to the view.
                    camTime += elapsedTime*0.55f;
                    camera.LookAt(Vector3.Transform(camPos, Matrix.CreateFromAxisAngle(Vector3.UnitY, camTime)), new Vector3(0, 55, 0), Vector3.UnitY);
                    shadowLight.LookAt(Vector3.Transform(lightPos, Matrix.CreateFromAxisAngle(Vector3.UnitY, camTime)), new Vector3(0, 55, 0), Vector3.UnitY);

                }
                else
                {
                    camera.LookAt(new Vector3(-50, baseHeight, 0), new Vector3(0, 65, 0), Vector3.UnitY);
                    shadowLight.LookAt(new Vector3(0, 260, 0.1f), new Vector3(0, 65, 0), Vector3.UnitY);
                }
            }
            else
            {
                // Example: a ball at X=100, Z=40 gives an eye at (-50, 120, 0) looking at (25, 65,
                // 5). A ball farther off-centre in Z therefore lowers the camera.
                camera.LookAt(new Vector3(-50, baseHeight - Math.Abs(ball.Position.Z), 0), new Vector3(ball.Position.X / 4, 65, ball.Position.Z / 8), Vector3.UnitY);
                shadowLight.LookAt(new Vector3(0, 260, 0.1f), new Vector3(0, 65, 0), Vector3.UnitY);
            }
        }

        #endregion
    }
}
