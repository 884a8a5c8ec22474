// Part of the engine stand-in (no Unity counterpart): plugs the systems of this stand-in that are
// not components into the frame loop's hooks (Headless.FrameStart / FixedStep), once, when the
// assembly loads: input edges and pending scene loads at the start of each frame, the Android
// SDK's answers on the frame after the call, trigger messages after each physics step.
// Headless.Init starts a new world (the frame count goes back to 0): CheckWorld, called first in
// each frame and by the calls that queue work for a later frame, then drops what the old world
// left queued (scene loads, key states, SDK answers, touching trigger pairs).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class EngineHooks
    {
        static int s_LastFrame;

#pragma warning disable CA2255 // the stand-in registers its hooks when the assembly loads
        [ModuleInitializer]
        internal static void Register()
        {
            Headless.FrameStart += CheckWorld;
            Headless.FrameStart += Input.BeginFrame;
            Headless.FrameStart += SceneManagement.SceneManager.RunPending;
            Headless.FrameStart += AndroidJavaObject.DeliverAnswers;
            Headless.FixedStep += Physics.StepTriggers;
        }

        internal static void CheckWorld()
        {
            int frame = Time.frameCount;
            if (frame < s_LastFrame)
            {
                Input.ResetInputAxes();
                SceneManagement.SceneManager.DropPending();
                AndroidJavaObject.DropAnswers();
                Physics.DropTouching();
            }
            s_LastFrame = frame;
        }
    }
}
