// Stand-in for the photo server that Setting.cs names, which can't be had: it answers from the
// photos in its ximages folder and the comments posted to it while it runs. The client reaches it
// through its proxy setting; Kestrel takes the absolute URLs that a client sends to a proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace PhotoServer
{
    public static class Program
    {
        private sealed record Comment(int Id, string Name, string Text, string Number, string Time);

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            WebApplication app = WebApplication.Create(args);
            string folder = Path.Combine(AppContext.BaseDirectory, "ximages");
            string[] numbers = Directory.GetFiles(folder, "*.jpg").Select(Path.GetFileNameWithoutExtension).Order().ToArray();
            List<Comment> comments = new List<Comment>();

            // The same photo for the same name, from a hash of its UTF-8 bytes; empty for a blank name.
            app.MapGet("/android.php", (HttpRequest request) =>
            {
                string name = request.Query["name"];
                return string.IsNullOrWhiteSpace(name) ? "" : numbers[BitConverter.ToUInt32(SHA256.HashData(Encoding.UTF8.GetBytes(name))) % numbers.Length];
            });

            app.MapGet("/ximages/{number}.jpg", (string number) =>
                numbers.Contains(number) ? Results.File(Path.Combine(folder, number + ".jpg"), "image/jpeg") : Results.NotFound());

            app.MapGet("/androidComment.php", (HttpRequest request) =>
            {
                string name = request.Query["name"], comment = request.Query["comment"];
                if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(comment))
                {
                    return "no";
                }
                lock (comments)
                {
                    comments.Add(new Comment(comments.Count + 1, name, comment, request.Query["url"], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                }
                return "yes";
            });

            app.MapGet("/androidAllComment.php", (HttpRequest request) =>
            {
                string number = request.Query["number"];
                lock (comments)
                {
                    XElement xml = new XElement("comments", comments.Where(c => c.Number == number).Select(c => new XElement("comment",
                        new XElement("id", c.Id), new XElement("name", c.Name), new XElement("commentc", c.Text), new XElement("time", c.Time))));
                    return Results.Text(xml.ToString(), "text/xml", Encoding.UTF8);
                }
            });

            return app;
        }
    }
}
