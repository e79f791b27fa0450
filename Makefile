src/bin/ImageUploader.dll: src/imageuploader.ashx.cs
	mkdir -p src/bin
	mcs -t:library -r:System.Web -r:System.Configuration -out:$@ $<

start: src/bin/ImageUploader.dll
	mkdir -p src/images
	nginx -p . -c nginx.conf & MONO_IOMAP=all fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:9000

test: src/bin/ImageUploader.dll
	bash tests/run.sh
