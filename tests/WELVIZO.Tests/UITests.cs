/*
 * Tests the toolkit's UI components in a hosted engine: popups that chain and refuse overlaps,
 * number texts that slide to a target, bars and images that follow a float variable, input module
 * swapping, a pointer-driven input module and canvas scaling. Helpers build RectTransform objects,
 * labelled buttons and capped FloatVariables. Clicks are sent straight to a button's handlers. A
 * variable's private onUpdate delegate is read to show that destroyed components unsubscribed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WELVIZO.Example.UI;
using WELVIZO.UI;
using WELVIZO.Variables;
using Xunit;

namespace WELVIZO.Tests
{
    /// <summary>The toolkit's UI: popups, sliding numbers, bars, input modules, canvas scaling.</summary>
    public class UITests : EngineTest
    {
        // Numbers print in the current culture; read them in the invariant one.
        public UITests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Creates a RectTransform object under the given parent. Passing false builds hidden
        /// popups and blocks.
        /// </summary>
        static GameObject Ui(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        static TMP_Text Label(string name, Transform parent) => Ui(name, parent).AddComponent<TextMeshProUGUI>();

        /// <summary>
        /// The label is a child named Label, returned through out so tests can read its text.
        /// </summary>
        static Button ButtonWithLabel(string name, Transform parent, out TMP_Text label)
        {
            Button button = Ui(name, parent).AddComponent<Button>();
            label = Label("Label", button.transform);
            return button;
        }

        /// <summary>
        /// Sends a pointer click straight to the object's click handlers with no raycast, so no
        /// layout or camera is needed.
        /// </summary>
        static void Click(Component button) =>
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        /// <summary>
        /// Reads the variable's private onUpdate delegate; null means no subscriber is left.
        /// </summary>
        static System.Delegate Listeners(FloatVariable variable) =>
            (System.Delegate)typeof(FloatVariable).GetField("onUpdate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(variable);

        /// <summary>
        /// The cap is set before SetValue, so the value is stored against it. For example, Health
        /// 30 of 120 later reads as 0.25 in the bars.
        /// </summary>
        static FloatVariable Variable(string name, float value, float max = 1)
        {
            var variable = ScriptableObject.CreateInstance<FloatVariable>();
            variable.name = name;
            variable.hasMaxValue = true;
            variable.maxValue = max;
            variable.SetValue(value);
            return variable;
        }

        [Fact]
        public void PopupsChainListAndRefuseASecondOne()
        {
            GameObject textPopup = null, selectPopup = null, block = null, manager = null;
            TMP_Text message = null, cancelLabel = null, confirmLabel = null, backLabel = null;
            Button cancel = null, confirm = null, back = null;
            Transform content = null;
            PopupExampleScript example = null;
            EngineHost.Build(() =>
            {
                Transform canvas = Ui("Canvas", null).AddComponent<Canvas>().transform;
                block = Ui("Block", canvas, false);
                textPopup = Ui("TextPopup", canvas, false);
                var popupText = textPopup.AddComponent<PopupText>();
                message = Label("Message", textPopup.transform);
                cancel = ButtonWithLabel("Cancel", textPopup.transform, out cancelLabel);
                confirm = ButtonWithLabel("Confirm", textPopup.transform, out confirmLabel);
                foreach (var (field, value) in new (string, object)[] { ("messageText", message), ("cancelButton", cancel),
                    ("cancelButtonText", cancelLabel), ("confirmButton", confirm), ("confirmButtonText", confirmLabel) })
                    EngineHost.SetField(popupText, field, value);

                selectPopup = Ui("SelectPopup", canvas, false);
                var select = selectPopup.AddComponent<PopupScrollViewSelect>();
                content = Ui("Content", selectPopup.transform).transform;
                EngineHost.SetField(select, "messageText", Label("Message", selectPopup.transform));
                EngineHost.SetField(select, "optionContent", content);
                EngineHost.SetField(select, "optionButtonPrefab", EngineHost.Prefab(() => ButtonWithLabel("Option", null, out _).gameObject));
                back = ButtonWithLabel("Back", selectPopup.transform, out backLabel);
                EngineHost.SetField(select, "cancelButton", back);
                EngineHost.SetField(select, "cancelButtonText", backLabel);

                manager = new GameObject("Popups");
                var popups = manager.AddComponent<PopupManager>();
                EngineHost.SetField(popups, "popUpText", popupText);
                EngineHost.SetField(popups, "popUpScrollSelect", select);
                EngineHost.SetField(popups, "backgroundBlock", block);

                example = new GameObject("Example").AddComponent<PopupExampleScript>();
                EngineHost.SetField(example, "scrollViewOptions", new[] { new GameObject("Ramen"), new GameObject("Udon") });
            });
            EngineHost.Step(0.1f);

            example.DisplayDefaultPopup();
            Assert.True(textPopup.activeSelf && block.activeSelf);
            Assert.Equal("This is a default popup", message.text);
            Assert.True(cancel.gameObject.activeSelf);
            Assert.False(confirm.gameObject.activeSelf);

            // A second popup is refused while one is open, so the select popup stays hidden.
            example.DisplaySelectPopup();
            Assert.False(selectPopup.activeSelf);

            // Cancel on the default popup chains into a two-option popup whose buttons read Yes
            // and No.
            Click(cancel);
            Assert.True(textPopup.activeSelf);
            Assert.Equal("This is a default popup with two options", message.text);
            Assert.Equal(("Yes", "No"), (cancelLabel.text, confirmLabel.text));
            Assert.True(cancel.gameObject.activeSelf && confirm.gameObject.activeSelf);

            Click(confirm);
            // Confirm closes it along with the background block.
            Assert.False(textPopup.activeSelf || block.activeSelf);

            // Empty options, with the cancel text given and the flag set, show a select popup with
            // only its Back button.
            PopupManager.instance.ShowScrollViewSelectPopUp(new PopupScrollViewSelect.ScrollViewOption[0], "Pick", "Back", true);
            Assert.True(back.gameObject.activeSelf);
            Assert.Equal("Back", backLabel.text);
            Click(back);
            Assert.False(selectPopup.activeSelf || block.activeSelf);

            example.DisplaySelectPopup();
            // The example's select popup hides the cancel button.
            Assert.False(back.gameObject.activeSelf);
            PopupManager.instance.CloseAllPopups();
            Assert.False(selectPopup.activeSelf || block.activeSelf);

            example.DisplaySelectPopup();
            EngineHost.Step(0.1f); // the buttons of the last showing go
            Button[] options = content.GetComponentsInChildren<Button>();
            // Only this showing's two buttons remain, labelled after the example's option objects.
            Assert.Equal(new[] { "Ramen", "Udon" }, options.Select(o => o.GetComponentInChildren<TMP_Text>().text));

            // Picking Udon closes the list and opens a text popup naming the choice.
            Click(options[1]);
            Assert.False(selectPopup.activeSelf);
            Assert.True(textPopup.activeSelf);
            Assert.Equal("You selected option: Udon", message.text);

            Click(cancel);
            // With the manager destroyed, the example's calls open nothing and do not fail.
            Object.Destroy(manager);
            EngineHost.Step(0.1f);
            example.DisplayDefaultPopup();
            example.DisplaySelectPopup();
            Assert.False(textPopup.activeSelf || selectPopup.activeSelf || block.activeSelf);
        }

        [Fact]
        public void SlidingNumbersSlideAndPrintInTheirFormats()
        {
            FloatVariable score = Variable("Score", 0), share = Variable("Share", 0.5f);
            SlidingNumberText plain = null, whole = null, ints = null, floats = null, fromVar = null, ranged = null;
            // Adds the given text component beside a TextMeshPro label that has no parent.
            T Text<T>(string name) where T : SlidingNumberText => Label(name, null).gameObject.AddComponent<T>();
            EngineHost.Build(() =>
            {
                plain = Text<SlidingNumberText>("Plain");
                whole = Text<SlidingNumberText>("Whole");
                whole.isInt = true;
                ints = Text<IntSlidingNumberText>("Int");
                floats = Text<FloatSlidingNumberText>("Float");
                fromVar = Text<FloatVariableSlidingNumberText>("FromVar");
                EngineHost.SetField(fromVar, "floatValue", score);
                ranged = Text<SlidingNumberTextWithVar>("Ranged");
                EngineHost.SetField(ranged, "floatVar", share);
                EngineHost.SetField(ranged, "between01", true);
                EngineHost.SetField(ranged, "valueRange", new RangedFloat(0, 200));
            });
            string Shown(Component c) => c.GetComponent<TMP_Text>().text;

            EngineHost.Step(0.1f);
            plain.SetNumber(3.14159f);
            whole.SetNumber(-2.9f);
            ints.SetNumber(12.6f);
            floats.SetNumber(1.5f);
            score.SetValue(2.25f);
            // A quarter second in, the plain text is at 1.5708, half of 3.14159.
            EngineHost.Step(0.25f);
            Assert.Equal("1.57", Shown(plain)); // halfway through the half-second slide

            // After the slide, the plain text shows two decimals. isInt turns -2.9 into -2, toward
            // zero, while the int text rounds 12.6 to 13. The float texts show three decimals, and
            // the ranged text maps 0.5 into 0 to 200 as 100.
            EngineHost.Run(1);
            Assert.Equal("3.14", Shown(plain));
            Assert.Equal("-2", Shown(whole));
            Assert.Equal("13", Shown(ints));
            Assert.Equal("1.500", Shown(floats));
            Assert.Equal("2.250", Shown(fromVar));
            Assert.Equal("100", Shown(ranged));

            // 3 is over the variable's cap of 1, and the text stops at 200, the top of the range.
            share.SetValue(3);
            EngineHost.Run(1);
            Assert.Equal("200", Shown(ranged));

            // The destroyed texts must leave both variables' onUpdate empty.
            Object.Destroy(fromVar.gameObject);
            Object.Destroy(ranged.gameObject);
            EngineHost.Step(0.1f);
            Assert.Null(Listeners(score));
            Assert.Null(Listeners(share));
        }

        [Fact]
        public void BarsFollowAVariableThatASliderWrites()
        {
            FloatVariable health = Variable("Health", 30, 120);
            Slider bar = null, input = null;
            Image fill = null;
            EngineHost.Build(() =>
            {
                bar = new GameObject("Bar").AddComponent<Slider>();
                EngineHost.SetField(bar.gameObject.AddComponent<LerpToSliderWithVar>(), "floatVar", health);
                fill = new GameObject("Fill").AddComponent<Image>();
                var image = fill.gameObject.AddComponent<LerpToImageWithVar>();
                foreach (var (field, value) in new (string, object)[] { ("floatVar", health), ("lerpColor", true), ("colorA", Color.red), ("colorB", Color.blue) })
                    EngineHost.SetField(image, field, value);
                input = new GameObject("Input").AddComponent<Slider>();
                EngineHost.SetField(input.gameObject.AddComponent<SliderToFloatVarrible>(), "floatValue", health);
            });
            // Health is 30 of 120. The input slider shows the raw 30, while the bar and fill show
            // 30 / 120 = 0.25, with the fill color a quarter of the way from red to blue.
            EngineHost.Run(1);
            Assert.Equal(30, input.value);
            Assert.Equal(0.25f, bar.value, 3);
            Assert.Equal(0.25f, fill.fillAmount, 3);
            Assert.Equal(Color.Lerp(Color.red, Color.blue, 0.25f), fill.color);

            // Moving the input slider writes the variable at once. The bar and fill reach 90 / 120
            // = 0.75 within a second.
            input.value = 90;
            Assert.Equal(90, health.Value);
            EngineHost.Run(1);
            Assert.Equal(0.75f, bar.value, 3);
            Assert.Equal(0.75f, fill.fillAmount, 3);
            Assert.Equal(Color.Lerp(Color.red, Color.blue, 0.75f), fill.color);

            // Destroying both followers must remove their subscriptions.
            Object.Destroy(bar.gameObject);
            Object.Destroy(fill.gameObject);
            EngineHost.Step(0.1f);
            Assert.Null(Listeners(health));
        }

        /// <summary>
        /// Records the frame of its last Process call, so the test can tell which module the event
        /// system ran.
        /// </summary>
        public class CountingModule : BaseInputModule
        {
            public int processedInFrame = -1;
            public override void Process() => processedInFrame = Time.frameCount;
        }

        [Fact]
        public void InputSwapKeepsOneModuleAndCyclesWithWrapAround()
        {
            CountingModule[] modules = null;
            InputSwap swap = null;
            EngineHost.Build(() =>
            {
                var go = new GameObject("EventSystem");
                go.AddComponent<EventSystem>();
                modules = new[] { go.AddComponent<CountingModule>(), go.AddComponent<CountingModule>(), go.AddComponent<CountingModule>() };
                modules[0].enabled = false;
                swap = go.AddComponent<InputSwap>();
            });
            // P: processed this frame, E: enabled but idle, -: disabled.
            string State() => string.Concat(modules.Select(m => m.processedInFrame == Time.frameCount ? "P" : m.enabled ? "E" : "-"));

            // Module 0 starts disabled. After one frame only module 1 runs and module 2 is
            // disabled, so InputSwap leaves a single module enabled.
            EngineHost.Step(0.1f);
            Assert.Equal("-P-", State());
            EventSystem.current.SetSelectedGameObject(new GameObject("Selected"));

            // Swapping clears the selection and moves on to the next module. The second swap wraps
            // from the last module back to the first.
            swap.SwapInput();
            Assert.Null(EventSystem.current.currentSelectedGameObject);
            EngineHost.Step(0.1f);
            Assert.Equal("--P", State());

            swap.SwapInput();
            EngineHost.Step(0.1f);
            Assert.Equal("P--", State());
        }

        /// <summary>
        /// Maps the pointer button to mouse button 0 and logs enter and exit calls. Laser reads the
        /// z of the line's end point.
        /// </summary>
        public class MousePointer : PKTUIPointer
        {
            public readonly List<string> log = new List<string>();
            public float Laser => lineRenderer.GetPosition(1).z;
            public override bool ButtonDown() => Input.GetMouseButtonDown(0);
            public override bool ButtonUp() => Input.GetMouseButtonUp(0);
            public override void OnEnterControl(GameObject control) => log.Add("enter " + control.name);
            public override void OnExitControl(GameObject control) => log.Add("exit " + control.name);
        }

        [Fact]
        public void InputModulePointsClicksAndGivesTheCanvasesBack()
        {
            Camera main = null;
            Canvas canvas = null;
            WELVIZOInputModule module = null;
            MousePointer pointer = null;
            int clicks = 0;
            EngineHost.Build(() =>
            {
                main = new GameObject("Main Camera").AddComponent<Camera>();
                module = new GameObject("EventSystem").AddComponent<WELVIZOInputModule>();
                canvas = Ui("Canvas", null).AddComponent<Canvas>();
                canvas.worldCamera = main;
                GameObject button = Ui("Button", canvas.transform);
                button.transform.position = new Vector3(0, 0, 5);
                button.AddComponent<SphereCollider>().radius = 0.5f;
                button.AddComponent<Button>().onClick.AddListener(() => clicks++);
                GameObject panel = Ui("Panel", canvas.transform);
                panel.transform.position = new Vector3(0, 0, 10);
                panel.AddComponent<SphereCollider>().radius = 2;
                pointer = new GameObject("Pointer").AddComponent<MousePointer>();
            });

            // While the module runs, the canvas camera is replaced by one named WELVIZO UI Camera.
            EngineHost.Step(0.1f);
            Assert.Equal("WELVIZO UI Camera", canvas.worldCamera.name);
            // The pointer at the origin looks down +Z and hits the button's 0.5 radius sphere
            // centred at z 5, so the laser ends at 5 - 0.5 = 4.5.
            Assert.Equal(4.5f, pointer.Laser, 1);

            // At 8 degrees the ray passes about 5 × tan 8° ≈ 0.70 off axis at the button, missing
            // its 0.5 radius, and about 1.4 off at the panel, inside its 2 radius. Turning back
            // then gives exit Panel and enter Button.
            pointer.transform.rotation = Quaternion.Euler(0, 8, 0);
            EngineHost.Step(0.1f);
            pointer.transform.rotation = Quaternion.identity;
            EngineHost.Step(0.1f);
            Assert.Equal(new[] { "enter Button", "exit Button", "enter Panel", "exit Panel", "enter Button" }, pointer.log);

            // A press and release over the button counts as one click.
            Input.SetKey(KeyCode.Mouse0, true);
            EngineHost.Step(0.1f);
            Input.SetKey(KeyCode.Mouse0, false);
            EngineHost.Step(0.1f);
            Assert.Equal(1, clicks);

            // Disabling the module restores the canvas's original camera and disables the pointer.
            module.enabled = false;
            EngineHost.Step(0.1f);
            Assert.Same(main, canvas.worldCamera);
            Assert.False(pointer.enabled);
        }

        [Fact]
        public void ScaleToCanvasFollowsTheScreenSize()
        {
            RectTransform panel = null;
            EngineHost.Build(() => panel = (RectTransform)Ui("Panel", null).AddComponent<ScaleToCanvas>().transform);
            EngineHost.Step(0.1f);
            // The panel's size follows the screen, which is 1920 × 1080 at the start here.
            Assert.Equal(new Vector2(1920, 1080), panel.sizeDelta);

            Screen.SetResolution(1280, 720, false);
            EngineHost.Step(0.1f);
            Assert.Equal(new Vector2(1280, 720), panel.sizeDelta);
        }
    }
}
