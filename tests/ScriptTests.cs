using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScriptTests : DojoTest
{
    // HakitzuJSController.Run runs a bot script in the interpreter, in the Dojo; its error is shown
    // in the output panel and its line is marked in the player's editor (script line +
    // EditableLineStart - 1).
    [Theory]
    [InlineData("Move(\"forward\", 2);\nTurn(\"left\", 1);\nMove(\"forward\", 30);", 3, "Line 2: value 0 of Move is too large.")]
    [InlineData("Hack();\nJump();", 2, "Line 1: there is a problem with Jump.")]
    public void ScriptErrorIsShownOnItsEditorLine(string script, int scriptLine, string message)
    {
        SignIn();
        PlayInDojo(NewMatch(CodingStyle.FreeCoding));
        CodeEditorSettings settings = CodeEditor.MainCodeEditor.CodeEditorInterface.GetEditorSettings();

        new GameObject("Script").AddComponent<HakitzuJSController>().Run(script);

        Assert.Equal(message, Ui<UILabel>("OutputCodeEditor/ErrorPanel/ErrorLabel").text);
        Assert.Equal(new List<int> { scriptLine + settings.EditableLineStart - 1 }, settings.CurrentErrorList);
    }

    // The interpreter's own errors, raised as the bot natives are registered in the game.
    [Theory]
    [InlineData("var i = 0;\nwhile (i >= 0) { i = i + 1; }", typeof(LoopException), 2)]
    [InlineData("Move(\"left\", 1);\nMove(\"left\" 3);", typeof(TokenMismatchException), 2)]
    [InlineData("Sentry();\nMove(\"left\", 1.5);", typeof(ParameterTypeException), 2)]
    [InlineData("Turn(\"left\", -1);", typeof(NegativeParamException), 1)]
    [InlineData("var s = \"a\";\nvar o = {};\nvar x = o - s;", typeof(UnsupportedOperationException), 3)]
    public void ScriptErrorsCarryTheirLine(string script, System.Type expected, int line)
    {
        ScriptRunner engine = new GameObject("Script").AddComponent<ScriptRunner>();

        JSException error = (JSException)Record.Exception(() => engine.Execute(script));

        Assert.IsType(expected, error);
        Assert.Equal(line, error.mLineNumber);
    }

    private class ScriptRunner : HakitzuJSController
    {
        public void Execute(string program)
        {
            InitaliseJS();
            mJSEngine.execute(program);
        }
    }
}
