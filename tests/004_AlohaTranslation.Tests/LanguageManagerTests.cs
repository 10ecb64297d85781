/*
 * Tests LanguageManager.Instance, a singleton shared by all three tests. AddLanguage returns the
 * existing Language for a repeated name, and Translate gives the French text for a source string.
 * A string with no translation comes back unchanged and raises TranslationNotFound once, and
 * English returns source text as is. A data translation with quotes, saved as UTF-8 into a fresh
 * DataFolder, is found again by a language whose file is a copy of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Aloha.Translation.Tests
{
    public class LanguageManagerTests
    {
        [Fact]
        public void GivesStringsInTheChosenLanguageFromItsFile()
        {
            // Because the manager is a singleton, languages added and settings changed here stay
            // in place for the other tests.
            Language french = LanguageManager.Instance.AddLanguage("fr");
            LanguageManager.Instance.CurrentLanguage = french;

            Assert.Same(french, LanguageManager.Instance.AddLanguage("fr"));
            Assert.Equal("Bienvenue", LanguageManager.Instance.CurrentLanguage.Translate(GetType(), "Welcome"));
            Assert.Equal("Fermer & payer", french.Translate(this, "Close and pay"));
        }

        [Fact]
        public void KeepsTheTextAndReportsItWhenNoTranslationExists()
        {
            Language french = LanguageManager.Instance.AddLanguage("fr");
            var missing = new List<string>();
            french.TranslationNotFound += (s, e) => missing.Add(e.Text);

            Assert.Equal("Void item", french.Translate(GetType(), "Void item"));
            Assert.Equal("Void item", french.Translate(GetType(), "Void item"));
            // The second lookup of the same text raised no further event, so the list holds one
            // entry.
            Assert.Equal(new[] { "Void item" }, missing);
            Assert.Equal("Welcome", LanguageManager.Instance.AddLanguage("en").Translate(GetType(), "Welcome"));
        }

        [Fact]
        public void DataTranslationWithQuotesReadsBackAsSaved()
        {
            string dir = Path.Combine(Path.GetTempPath(), "translation-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // A fresh temporary folder keeps the saved data file apart from any other data
            // translations.
            LanguageManager.Instance.DataFolder = dir;
            Language german = LanguageManager.Instance.AddLanguage("de");
            german.AddTranslatedDataString(this, "7", "Name", "Das \"Beste\"", true);
            german.SaveUserData(Encoding.UTF8);
            // The copy gives "de-AT" the same data under its own file name; "The best" is only the
            // fallback used when no translation is found.
            File.Copy(Path.Combine(dir, "DataTranslation.de.txt"), Path.Combine(dir, "DataTranslation.de-AT.txt"));

            Assert.Equal("Das \"Beste\"", LanguageManager.Instance.AddLanguage("de-AT").TranslateData(this, "7", "Name", "The best"));
        }
    }
}
