// Stand-ins for the RSG promise library (RSG) and the Proyecto26 REST client (Proyecto26):
// real HTTP through HttpClient, JSON read and written field by field as Unity's JsonUtility does,
// callbacks on the main thread in a later frame. RESTCLIENT_BASE_URL, when set, replaces the
// scheme and host of every URL.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using RSG;
using UnityEngine;

namespace RSG {
    public interface IPromise<T> {
        IPromise<T> Then(Action<T> onResolved);
        IPromise<T> Catch(Action<Exception> onRejected);
    }

    public class Promise<T> : IPromise<T> {
        private readonly List<Action<T>> handlers = new List<Action<T>>();
        private readonly List<Action<Exception>> rejectHandlers = new List<Action<Exception>>();
        private bool resolved;
        private T value;
        private Exception error;

        public IPromise<T> Then(Action<T> onResolved) {
            if (resolved) {
                onResolved(value);
            }
            else {
                handlers.Add(onResolved);
            }
            return this;
        }

        public IPromise<T> Catch(Action<Exception> onRejected) {
            if (error != null) {
                onRejected(error);
            }
            else {
                rejectHandlers.Add(onRejected);
            }
            return this;
        }

        public void Resolve(T result) {
            value = result;
            resolved = true;
            handlers.ForEach(h => h(result));
        }

        /// <summary>
        /// Returns whether a Catch handler took the error.
        /// </summary>
        public bool Reject(Exception e) {
            error = e;
            rejectHandlers.ForEach(h => h(e));
            return rejectHandlers.Count > 0;
        }
    }
}

namespace Proyecto26 {
    public static class RestClient {
        private static readonly HttpClient http = new HttpClient();
        private static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Converters = { new ObjectReference() } };
        private static MonoBehaviour runner;

        public static IPromise<T> Get<T>(string url) {
            return Send(url, http.GetAsync(Address(url)), text => JsonSerializer.Deserialize<T>(text, json));
        }

        /// <summary>
        /// The body is serialized at the call.
        /// </summary>
        public static IPromise<string> Post(string url, object body) {
            StringContent content = new StringContent(JsonSerializer.Serialize(body, body.GetType(), json), Encoding.UTF8, "application/json");
            return Send(url, http.PostAsync(Address(url), content), text => text);
        }

        private static string Address(string url) {
            string baseUrl = Environment.GetEnvironmentVariable("RESTCLIENT_BASE_URL");
            return string.IsNullOrEmpty(baseUrl) ? url : baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        private static IPromise<T> Send<T>(string url, Task<HttpResponseMessage> request, Func<string, T> read) {
            if (runner == null) {
                GameObject go = new GameObject("RestClient") { hideFlags = HideFlags.HideInHierarchy };
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            Promise<T> promise = new Promise<T>();
            runner.StartCoroutine(Complete(url, ReadBody(request), read, promise));
            return promise;
        }

        private static async Task<string> ReadBody(Task<HttpResponseMessage> request) {
            HttpResponseMessage response = await request;
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Waits frame by frame; a failed request or a throwing callback rejects the promise, and is
        /// logged when no Catch handler takes it.
        /// </summary>
        private static IEnumerator Complete<T>(string url, Task<string> body, Func<string, T> read, Promise<T> promise) {
            while (!body.IsCompleted) {
                yield return null;
            }
            try {
                promise.Resolve(read(body.Result));
            }
            catch (Exception e) {
                Exception error = e is AggregateException ? e.GetBaseException() : e;
                if (!promise.Reject(error)) {
                    Debug.Log("RestClient " + url + ": " + (error == e ? e.ToString() : error.Message));
                }
            }
        }

        private class Runner : MonoBehaviour {
        }
    }

    /// <summary>
    /// Engine objects are written as {"instanceID":n}, as JsonUtility does, and read as null.
    /// </summary>
    internal class ObjectReference : JsonConverter<UnityEngine.Object> {
        public override bool CanConvert(Type type) {
            return typeof(UnityEngine.Object).IsAssignableFrom(type);
        }

        public override UnityEngine.Object Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) {
            reader.Skip();
            return null;
        }

        public override void Write(Utf8JsonWriter writer, UnityEngine.Object value, JsonSerializerOptions options) {
            writer.WriteStartObject();
            writer.WriteNumber("instanceID", value.GetInstanceID());
            writer.WriteEndObject();
        }
    }
}
