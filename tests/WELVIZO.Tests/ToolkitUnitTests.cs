/*
 * Plain unit tests, run without engine stepping, cover the toolkit's extension helpers, its
 * attribute-based field lookup and its generic state machine. The state machine test reads a
 * static log that LoggingState instances append to in call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELVIZO.Extensions;
using WELVIZO.Utils;
using Xunit;

namespace WELVIZO.Tests
{
    public class ToolkitUnitTests
    {
        [Fact]
        public void Extensions()
        {
            // For {3, 4, 6}, 5 fills the gap after 4. {5, 0} gives one past its largest, and an
            // empty array gives 0.
            Assert.Equal(5, new[] { 3, 4, 6 }.GetNextAvailableID());
            Assert.Equal(6, new[] { 5, 0 }.GetNextAvailableID());
            Assert.Equal(0, new int[0].GetNextAvailableID());

            // A leading slash on a part must not double the separator.
            Assert.Equal("a/b/c", PathExtension.Combine("a", "/b", "c"));
            Assert.Equal("Ramen/Ramen", PathExtension.Combine("Ramen", "Ramen"));

            string secret = "ramen noodles".XOREncryptOrDecrypt("key");
            Assert.NotEqual("ramen noodles", secret);
            // XOR with the same key twice restores the text.
            Assert.Equal("ramen noodles", secret.XOREncryptOrDecrypt("key"));
            // Each Remove drops its substring: ramen, then rmen, then rmn.
            Assert.Equal("rmn", "ramen".Remove("a").Remove("e"));

            // (0, 1, 0, 0) is a half turn about Y, which sends +X to -X.
            Vector3 turned = Vector3Extensions.RotateByQuaternion(new Vector3(1, 0, 0), new Quaternion(0, 1, 0, 0));
            Assert.Equal(new Vector3(-1, 0, 0), turned);

            int heard = 0;
            UnityEngine.Events.UnityAction listeners = () => heard++;
            listeners += () => heard++;
            UnityActionExtensions.ClearAllListeners(ref listeners);
            // The null-conditional call works whether clearing leaves null or an empty delegate.
            listeners?.Invoke();
            Assert.Equal(0, heard);
        }

        class Marked
        {
            [Tooltip("a")] public int tipped = 0;
            public int plain = 0;
            [Tooltip("b")] private int hidden = 0;
            public int Hidden => hidden;
        }

        [Fact]
        public void ReflectionFindsFieldsWithTheExactAttribute()
        {
            List<string> Names(System.Reflection.BindingFlags flags = default) =>
                ReflectionUtility.GetFieldsWithAttributeFromType<TooltipAttribute>(typeof(Marked), flags).Select(f => f.Name).ToList();

            // With the flags left at zero, only the public tipped field is found. The private
            // hidden field needs Instance | NonPublic, and the base PropertyAttribute matches
            // nothing.
            Assert.Equal(new[] { "tipped" }, Names());
            Assert.Equal(new[] { "hidden" }, Names(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic));
            Assert.Empty(ReflectionUtility.GetFieldsWithAttributeFromType<PropertyAttribute>(typeof(Marked)));
        }

        class LoggingState : IState
        {
            public static readonly List<string> Log = new List<string>();
            readonly string name;
            public LoggingState(string name) { this.name = name; }
            public void Enter() => Log.Add(name + " enter");
            public void Update() => Log.Add(name + " update");
            public void Exit() => Log.Add(name + " exit");
        }

        [Fact]
        public void StateMachineEntersUpdatesAndExitsInOrder()
        {
            var machine = new GenericStateMachine<LoggingState>();
            var first = new LoggingState("first");
            machine.Init(null, first);
            machine.Update();
            machine.ChangeState(new LoggingState("second"));
            machine.Update();

            Assert.Equal(new[] { "first enter", "first update", "first exit", "second enter", "second update" }, LoggingState.Log);
        }
    }
}
