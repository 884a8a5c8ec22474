// Part of the engine stand-in (no Unity counterpart): plugs the systems of this stand-in that are
// not components into the frame loop's hooks (Headless.FrameStart / FixedStep), once, when the
// assembly loads: input edges and pending scene loads at the start of each frame, the Android
// SDK's answers on the frame after the call, trigger messages after each physics step.
// Headless.Init starts a new world: DropQueued then drops what the old world left queued (scene
// loads, key states, SDK answers, touching trigger pairs).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class EngineHooks
    {
#pragma warning disable CA2255 // the stand-in registers its hooks when the assembly loads
        [ModuleInitializer]
        internal static void Register()
        {
            Headless.WorldReset += DropQueued;
            Headless.FrameStart += Input.BeginFrame;
            Headless.FrameStart += SceneManagement.SceneManager.RunPending;
            Headless.FrameStart += AndroidJavaObject.DeliverAnswers;
            Headless.FixedStep += Physics.StepTriggers;
        }

        static void DropQueued()
        {
            Input.ResetInputAxes();
            SceneManagement.SceneManager.DropPending();
            AndroidJavaObject.DropAnswers();
            Physics.DropTouching();
        }
    }
}
