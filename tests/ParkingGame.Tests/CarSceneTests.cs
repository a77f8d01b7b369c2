/*
 * Checks the car scene scripts: the car lights, the lens flares that follow the camera distance,
 * the reflection probes chosen per scenery and device, and the airplane animators per level. Each
 * test builds GameObjects through Scenes, sends Unity's Start and Update messages by name with
 * SendMessage, and asserts the resulting component state. The device class and loaded level are
 * set here, and SceneTest's constructor resets them for the next test.
 */
using Performance;
using Settings;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class CarSceneTests : SceneTest
    {
        [Fact]
        public void LightsStartOffWithTheirRangeAngleAndIntensity()
        {
            // The controller is expected to act only on lights in its lights list, so the child
            // Light is added to that list before Start is sent.
            var controller = Scenes.Add<CarLightsController>("Car");
            Light light = Scenes.Add<Light>("Light", controller.transform);
            controller.lights.Add(light);

            // Start is sent by hand because nothing here runs Unity's lifecycle; the asserts
            // expect it to set range 30, spot angle 50 and intensity 5 and to leave the light
            // switched off.
            controller.gameObject.SendMessage("Start");

            Assert.Equal(new[] { 30f, 50f, 5f }, new[] { light.range, light.spotAngle, light.intensity });
            Assert.False(light.enabled);
        }

        [Fact]
        public void OneLightsMessageSwitchesLightsAndFlaresThatFollowTheCameraDistance()
        {
            var flare = Scenes.Add<CarLightFlare>("Car");
            flare.brightnessMultiplier = 2f;
            LensFlare lens = Scenes.Add<LensFlare>("Flare", flare.transform);
            flare.flares.Add(lens);
            // The flare and the lights controller share the one "Car" GameObject, so each
            // SendMessage below reaches both components.
            var lights = flare.gameObject.AddComponent<CarLightsController>();
            lights.lights.Add(Scenes.Add<Light>("Light", flare.transform));
            var rig = Scenes.Add<CarCameras>("CarCameras");
            rig.target = flare.transform;
            // The rig sits 10 units from the car (the square root of 6² + 8²); with
            // brightnessMultiplier 2 the asserts expect a flare brightness of 1 at that distance
            // once the lights are on.
            rig.transform.position = new Vector3(0f, 6f, -8f);
            flare.gameObject.SendMessage("Start");
            rig.gameObject.SendMessage("Update");
            flare.gameObject.SendMessage("Update");
            // Before any LightsCon message the flare is expected off, with zero brightness.
            Assert.False(lens.enabled);
            Assert.Equal(0f, lens.brightness);

            // One LightsCon message with true reaches both components, so the light is on at once
            // and the flare is on after the next Update.
            flare.gameObject.SendMessage("LightsCon", true);
            flare.gameObject.SendMessage("Update");

            Assert.True(lens.enabled && lights.lights[0].enabled);
            Assert.Equal(1f, lens.brightness);
        }

        [Theory]
        [InlineData(DevicePerformanceClass.Medium, true)]
        [InlineData(DevicePerformanceClass.Slow, false)]
        public void ProbesOfTheLoadedSceneryTurnOnUnlessTheDeviceIsSlow(DevicePerformanceClass device, bool exteriorOn)
        {
            // The device class is set before the level loads and the controller starts: Medium is
            // expected to keep the exterior probe on and Slow to turn it off.
            DevicePerformance.Instance.PerformanceClass = device;
            LoadLevel("level01");
            // The only probe set names the Airport and City sceneries and only the Exterior kind,
            // so the Interior probe is expected off on any device.
            Scenes.Add<PlatformParkingManager>("Platform").carReflectionProbeSets.Add(new CarReflectionProbeSet
            {
                useInSceneries = new[] { ScenariesNames.Airport, ScenariesNames.City },
                reflectionProbeType = CarReflectionProbeKind.Exterior
            });
            var controller = Scenes.Add<CarReflectionProbeController>("Car");
            foreach (CarReflectionProbeKind kind in new[] { CarReflectionProbeKind.Exterior, CarReflectionProbeKind.Interior })
            {
                // Exterior is added first and Interior second, which are the indices 0 and 1
                // asserted below.
                controller.reflectionProbes.Add(new ReflectionProbeType { type = kind, reflectionProbe = Scenes.Add<ReflectionProbe>("Probe", controller.transform) });
            }

            controller.gameObject.SendMessage("Start");

            Assert.Equal(exteriorOn, controller.reflectionProbes[0].reflectionProbe.enabled);
            Assert.False(controller.reflectionProbes[1].reflectionProbe.enabled);
        }

        [Theory]
        [InlineData("level20", true)]
        [InlineData("FreeRoam", false)]
        public void AirplanesAnimateOnlyOnLevelsWithAnEntry(string level, bool animated)
        {
            LoadLevel(level);
            var airplanes = Scenes.Add<AirplanesAnims>("Airplanes");
            airplanes.anim1 = Scenes.Add<Animator>("Anim1", airplanes.transform);
            // The animator starts in the opposite of the expected state, so the assert shows that
            // Start changed it.
            airplanes.anim1.enabled = !animated;

            airplanes.gameObject.SendMessage("Start");

            Assert.Equal(animated, airplanes.anim1.enabled);
        }
    }
}
