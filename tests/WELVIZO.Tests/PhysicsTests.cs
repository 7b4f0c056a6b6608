/*
 * Exercises the steering, path, customization and simple motion components on their own. Each test
 * builds its objects inside EngineHost.Build with Make, which places a GameObject, adds the
 * component and fills its serialized fields by name as a scene file would. The test then advances
 * time, using Step for one frame of a given length or Run for a span of seconds. Finally it checks
 * positions, velocities and recorded lists. PathCar overrides BasicPathSteer's turning and forward
 * drive and logs each node it leaves, so the path test can check the visiting order. Components
 * are captured from the build lambdas into locals for these checks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELVIZO.AI;
using WELVIZO.Customization;
using WELVIZO.Movement;
using WELVIZO.Variables;
using Xunit;

namespace WELVIZO.Tests
{
    /// <summary>The caller's vehicle: turns by the steer it is given and drives forward.</summary>
    public class PathCar : BasicPathSteer
    {
        /// <summary>
        /// Gets one entry per change of currentNodeID, holding the node that was just left.
        /// </summary>
        public readonly List<int> reached = new List<int>();
        /// <summary>
        /// Turns about world up at 240 degrees per second for a steer of 1.
        /// </summary>
        protected override void VehicalSteer(float s) => transform.Rotate(Vector3.up, s * 240f * Time.deltaTime, Space.World);
        /// <summary>
        /// Drives 8 units per second along its own forward.
        /// </summary>
        protected override void MoveForward() => transform.position += transform.forward * 8f * Time.deltaTime;

        protected override void UpdateCurrentNode()
        {
            int was = currentNodeID;
            base.UpdateCurrentNode();
            if (currentNodeID != was) reached.Add(was);
        }
    }

    public class PhysicsTests : EngineTest
    {
        /// <summary>An object with a component whose serialized fields are set, as a scene file has it.</summary>
        static T Make<T>(string name, Vector3 at, Transform parent = null, params (string, object)[] fields) where T : Component
        {
            var go = new GameObject(name);
            go.transform.position = at;
            // The position is set before parenting. SetParent keeps the world position, so a child
            // asked for at (61, 12, 0) under a parent at (60, 10, 0) ends with local position (1,
            // 2, 0), as the wrapping test relies on.
            go.transform.SetParent(parent);
            // Every GameObject already has a Transform, so Make<Transform> fetches it and gives a
            // bare, placed object.
            T c = typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
            foreach (var (field, value) in fields) EngineHost.SetField(c, field, value);
            return c;
        }

        [Fact]
        public void ArrivePushesToTheTargetSlowingInsideSlowRadiusStoppingInsideStopRadius()
        {
            TrackBasedSteeringAgent agent = null;
            EngineHost.Build(() =>
            {
                agent = Make<Arrive>("agent", Vector3.zero, null, ("targetPoint", new Vector3(10, 0, 0)), ("slowRadius", 4f), ("stopRadius", 1f))
                    .GetComponent<TrackBasedSteeringAgent>();
                // Gravity is off, so only the steering moves the body along x.
                agent.GetComponent<Rigidbody>().useGravity = false;
                agent.maxVelocity = 200;
            });

            var far = new List<Vector3>();
            var slow = new List<float>();
            float distance = 10;
            // Runs up to 600 frames of 1/60 second, ten seconds in all, and stops as soon as the
            // agent is inside the 1-unit stop radius.
            for (int frame = 0; frame < 600 && distance >= 1f; frame++)
            {
                EngineHost.Step(1f / 60f);
                distance = 10 - agent.transform.position.x;
                // Pushes seen more than 4 units out must all be one fixed velocity; those between
                // 4 and 1 units out must be smaller.
                if (distance > 4f) far.Add(agent.currentVelocity);
                else if (distance >= 1f) slow.Add(agent.currentVelocity.magnitude);
            }

            // At the end the body still moves forward, while the agent's own push is zero.
            Assert.True(distance < 1f && agent.GetComponent<Rigidbody>().velocity.x > 0);
            Assert.True(far[0].x > 0 && far.All(v => v == far[0]));
            Assert.NotEmpty(slow);
            Assert.All(slow, s => Assert.True(s < far[0].magnitude));
            Assert.Equal(Vector3.zero, agent.currentVelocity);
        }

        [Fact]
        public void AvoidPushesAwayFromAListedObjectItHitsAndIgnoresAnUnlistedOne()
        {
            Rigidbody avoider = null, ignorer = null;
            EngineHost.Build(() =>
            {
                var listed = Make<SphereCollider>("listed wall", new Vector3(3, 0, 0)).gameObject;
                Make<SphereCollider>("unlisted wall", new Vector3(3, 0, 10));
                Rigidbody Agent(Vector3 at)
                {
                    // Both agents list only the wall at (3, 0, 0); the one starting at z = 10
                    // heads for the unlisted wall instead.
                    var body = Make<Avoid>("agent", at, null, ("objectsToAvoid", new List<GameObject> { listed })).GetComponent<Rigidbody>();
                    body.GetComponent<TrackBasedSteeringAgent>().maxVelocity = 500;
                    body.useGravity = false;
                    body.velocity = new Vector3(2, 0, 0);
                    return body;
                }
                avoider = Agent(Vector3.zero);
                ignorer = Agent(new Vector3(0, 0, 10));
            });

            EngineHost.Run(2f);

            // The listed wall turns the first agent back before x = 1.9; the other agent ends at
            // rest at exactly x = 2.
            Assert.True(avoider.velocity.x < 0 && avoider.transform.position.x < 1.9f, $"{avoider.transform.position}");
            Assert.Equal(Vector3.zero, ignorer.velocity);
            Assert.Equal(2f, ignorer.transform.position.x, 3);
        }

        [Fact]
        public void PathGivesItsNodesAndASteerLapsThemRaisingOnPathCompletedPerLap()
        {
            BasicPath track = null, single = null, empty = null;
            PathCar car = null;
            EngineHost.Build(() =>
            {
                track = Make<BasicPath>("track", Vector3.zero);
                Make<Transform>("N0", new Vector3(0, 0, 20), track.transform);
                Make<Transform>("N1", new Vector3(20, 0, 20), track.transform);
                var n2 = Make<Transform>("N2", new Vector3(20, 0, 0), track.transform);
                // N3 hangs under N2, not directly under the track.
                Make<Transform>("N3", Vector3.zero, n2);
                single = Make<BasicPath>("single", Vector3.zero);
                Make<Transform>("only", Vector3.zero, single.transform);
                empty = Make<BasicPath>("empty", Vector3.zero);
                car = Make<PathCar>("car", Vector3.zero, null, ("path", track), ("nodeActivateDistance", 2f));
            });
            int laps = 0;
            car.onPathCompleted += () => laps++;

            // GetNodes includes the nested N3, while GetPreviousNodeObject gives N2, the track's
            // last direct child. A one-node path gives that node, and an empty path gives null.
            Assert.Equal(new[] { "N0", "N1", "N2", "N3" }, track.GetNodes().Select(n => n.name));
            Assert.Equal("N2", track.GetPreviousNodeObject().name);
            Assert.Equal("only", single.GetPreviousNodeObject().name);
            Assert.Null(empty.GetPreviousNodeObject());

            // At 8 units per second, 25 seconds cover 200 units. One lap of the 20-unit square
            // from the origin is 80 units, so the car runs about two and a half laps, or ten
            // nodes, hence at least nine reached.
            EngineHost.Run(25f);

            Assert.True(car.reached.Count >= 9, $"reached {car.reached.Count} nodes");
            // Nodes must be left in the order 0, 1, 2, 3, 0, 1 and so on, wrapping after N3.
            Assert.Equal(Enumerable.Range(0, car.reached.Count).Select(i => i % 4), car.reached);
            // A lap is counted each time N3 is left, with one event per lap.
            Assert.Equal(car.reached.Count(n => n == 3), laps);
        }

        [Fact]
        public void DroppedPartIsRecordedUnderItsRootAndRebuiltLiveAndOffEveryPlaneRefused()
        {
            GameObject prefab = EngineHost.Prefab(() =>
            {
                var p = Make<DropInPlaceCustomizationObject>("Wheel", Vector3.zero);
                // The prefab lists its own SphereCollider in componentsToRemove.
                EngineHost.SetField(p, "componentsToRemove", new Component[] { p.gameObject.AddComponent<SphereCollider>() });
                return p.gameObject;
            });
            DropInPlaceCustomizationManager manager = null;
            DropInPlaceParentObject display = null;
            DropInPlaceCustomizationObject part = null;
            Transform car = null;
            EngineHost.Build(() =>
            {
                manager = Make<DropInPlaceCustomizationManager>("manager", Vector3.zero);
                manager.tag = "CustomizationManager";
                car = Make<DropInPlaceCustomizationRoot>("car", new Vector3(5, 0, 0), Make<Transform>("garage", Vector3.zero)).transform;
                // The drop plane is a tagged collider on a child of the car root, 1 unit above it.
                Make<SphereCollider>("plane", new Vector3(5, 1, 0), Make<Transform>("body", car.position, car)).tag = "CustomizeObjectDropPlane";
                display = Make<DropInPlaceParentObject>("display", new Vector3(0, 0, 50), null, ("customizationManager", manager), ("persistantUpdate", true));
                part = Make<DropInPlaceCustomizationObject>("part", new Vector3(5.3f, 1.2f, 0), null, ("prefab", prefab));
                var trigger = part.gameObject.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 0.2f;
            });
            EngineHost.Step(EngineHost.FixedStep);

            Assert.True(part.AddObjectToDatabase());
            EngineHost.Step(EngineHost.FixedStep);

            // The part is moved under the root, the car, not under the body that holds the plane.
            Assert.Same(car, part.transform.parent);
            Assert.Single(manager.GetObjectDatabase());
            Assert.Equal(1, display.transform.childCount);
            Transform copy = display.transform.GetChild(0);
            // The copy keeps the part's place relative to the root: (5.3, 1.2, 0) minus the car at
            // (5, 0, 0) gives (0.3, 1.2, 0).
            Assert.True(Vector3.Distance(new Vector3(0.3f, 1.2f, 0), copy.localPosition) < 1e-4f, $"{copy.localPosition}");
            // Only the Transform remains on the copy; both the collider listed for removal and the
            // part component are gone.
            Assert.IsType<Transform>(Assert.Single(copy.GetComponents<Component>()));

            Assert.True(part.RemoveObjectFromDatabase());
            // The part is moved 25 units away from the drop plane before the step.
            part.transform.position = new Vector3(-20, 0, 0);
            EngineHost.Step(EngineHost.FixedStep);
            Assert.Empty(manager.GetObjectDatabase());
            Assert.Equal(0, display.transform.childCount);
            // Off every plane a new add is refused, and nothing is recorded.
            Assert.False(part.AddObjectToDatabase());
            Assert.Empty(manager.GetObjectDatabase());
        }

        [Fact]
        public void RotateToMeshNormalFacesAwayFromATaggedColliderInRangeAndKeepsLevel()
        {
            Transform near = null, far = null;
            EngineHost.Build(() =>
            {
                Make<SphereCollider>("surface", Vector3.zero).tag = "CustomizeObjectDropPlane";
                // An untagged collider 1 unit above the near object must be passed over.
                Make<SphereCollider>("untagged", new Vector3(1, 1.5f, 0));
                near = Make<SimpleRotateToMeshNormal>("near", new Vector3(1, 0.5f, 0)).transform;
                far = Make<SimpleRotateToMeshNormal>("far", new Vector3(-3, 0, 0)).transform;
            });

            EngineHost.Step(EngineHost.FixedStep);

            // The near object faces along its offset from the tagged surface's centre, (1, 0.5, 0)
            // normalized, with its right axis level and its up axis pointing upward.
            Assert.True(Vector3.Distance(new Vector3(1, 0.5f, 0).normalized, near.forward) < 1e-4f, $"{near.forward}");
            Assert.True(Mathf.Abs(near.right.y) < 1e-4f && near.up.y > 0, $"{near.right} {near.up}");
            // The far object, at (-3, 0, 0), is not turned and keeps the default forward.
            Assert.Equal(Vector3.forward, far.forward);
        }

        [Fact]
        public void ConstantHoverSwingsBetweenStartAndStartPlusDistance()
        {
            Transform hover = null;
            EngineHost.Build(() => hover = Make<SimpleConstantHover>("hover", new Vector3(1, 2, 3), null,
                ("hoverAxis", VectorAxis.WorldRight), ("hoverDistance", 3f), ("hoverTime", 1f)).transform);

            var xs = new List<float>();
            for (int i = 0; i < 240; i++)
            {
                EngineHost.Step(1f / 60f);
                xs.Add(hover.position.x);
                Assert.True(hover.position.y == 2f && hover.position.z == 3f);
            }

            // Starting at x = 1 with distance 3 and time 1, step 60 (1 second) is near 4, step 120
            // is back near 1 and step 180 is near 4 again. x never leaves the range 1 to 4.
            Assert.True(xs[59] > 3.99f && xs[119] < 1.01f && xs[179] > 3.99f && xs.Min() >= 1f && xs.Max() <= 4f);
        }

        [Fact]
        public void MoveToPositionReachesTheEndInTheGivenTime()
        {
            SimpleMoveToPosition mover = null;
            EngineHost.Build(() => mover = Make<SimpleMoveToPosition>("mover", Vector3.zero));
            EngineHost.Step(1f / 60f);

            mover.Move(1f, new Vector3(0, 1, 0), new Vector3(6, 1, 0));
            for (int i = 0; i < 30; i++) EngineHost.Step(1f / 60f);
            // The mover goes from (0, 1, 0) to (6, 1, 0) in 1 second, so after 30 frames of 1/60
            // second it is near x = 3, half way.
            Assert.Equal(3f, mover.transform.position.x, 1);
            for (int i = 0; i < 30; i++) EngineHost.Step(1f / 60f);
            EngineHost.Run(0.1f);
            // After the full second and an extra 0.1 seconds it must sit exactly on the end point.
            Assert.Equal(new Vector3(6, 1, 0), mover.transform.position);
        }

        [Fact]
        public void ScaleToEndsExactlyAtTheEndScaleAndReverseScalePlaysItBackwards()
        {
            SimpleScaleTo scaler = null;
            EngineHost.Build(() => scaler = Make<SimpleScaleTo>("pop", Vector3.zero, null, ("scaleOnEnable", true), ("enableTimeToScale", 0.5f),
                ("startingScale", Vector3.one), ("startingScaleEnd", new Vector3(2, 3, 4))));

            foreach (Vector3 to in new[] { new Vector3(2, 3, 4), Vector3.one })
            {
                // The second pass plays the scale back from (2, 3, 4) to one.
                if (to == Vector3.one) scaler.ReverseScale();
                EngineHost.Run(0.25f);
                Vector3 half = scaler.transform.localScale;
                // After 0.25 of the 0.5 seconds, each checked axis is strictly between its start
                // and its end.
                Assert.True(half.x > 1 && half.x < 2 && half.z > 1 && half.z < 4, $"half way {half}");
                EngineHost.Run(0.35f);
                // After 0.6 seconds in all, the scale must equal the end exactly, not just come
                // close to it.
                Assert.True(to.Equals(scaler.transform.localScale), $"{scaler.transform.localScale}");
            }
        }

        [Fact]
        public void WrappingMoveJumpsToTheRepositionPointOncePastTheKillPosition()
        {
            Transform cloud = null, localCloud = null;
            // The objects move along z at 4 units per second; after reaching the kill value of 5
            // they jump to the reposition value of -5.
            var wrap = new (string, object)[] { ("speed", 4f), ("killWorldPosition", new FloatReference(5)),
                ("repositionWorldPoint", new FloatReference(-5)), ("killAxis", Axis.Z) };
            EngineHost.Build(() =>
            {
                cloud = Make<WrappingConstantDirectionalMove>("cloud", new Vector3(1, 2, 0), null, wrap).transform;
                Transform sky = Make<Transform>("sky", new Vector3(60, 10, 0));
                // Placed at (61, 12, 0) under the sky at (60, 10, 0), this cloud starts at local
                // (1, 2, 0). In Local space the same limits apply to its local z.
                localCloud = Make<WrappingConstantDirectionalMove>("local cloud", new Vector3(61, 12, 0), sky,
                    wrap.Append(("tranformSpace", TranformSpace.Local)).ToArray()).transform;
            });

            var zs = new List<float>();
            for (int i = 0; i < 40; i++)
            {
                EngineHost.Step(0.05f);
                zs.Add(cloud.position.z);
                // Its local position tracks the world cloud's position exactly, including the
                // jump.
                Assert.Equal(new Vector3(1, 2, cloud.position.z), localCloud.localPosition);
            }

            // After 20 steps of 0.05 seconds, one second in all, z is 4.
            Assert.Equal(4f, zs[19], 3);
            int jump = zs.FindIndex(z => z < 0);
            // Step i gives z = 0.2 × (i + 1), so z is 4.8 at i = 23 and 5 at i = 24. Either can be
            // the last value before the jump, and the jump lands exactly on -5 with no leftover
            // motion added.
            Assert.True(jump > 0 && zs[jump - 1] > 4.8f - 1e-4f && zs[jump] == -5f, $"{jump}");
            // z never goes beyond 5 by more than a rounding error.
            Assert.All(zs, z => Assert.True(z <= 5f + 1e-4f));
            Assert.True(cloud.position.x == 1f && cloud.position.y == 2f);
        }
    }
}
